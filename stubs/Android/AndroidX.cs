// Stand-in of the AndroidX libraries the app uses, so it builds and runs off Android.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
	public static class ContextCompat { public static int GetColor(Context context, int id) => context.Resources.GetColor(id, context.Theme); }
}

namespace AndroidX.Fragment.App
{
	public class FragmentManager : Java.Lang.Object { }

	public class Fragment : Java.Lang.Object
	{
		public View View { get; internal set; }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnSaveInstanceState(Bundle outState) { }
	}

	public class FragmentActivity : Activity { public FragmentManager SupportFragmentManager { get; } = new(); }

	public abstract class FragmentStatePagerAdapter : ViewPager.Widget.PagerAdapter
	{
		public FragmentStatePagerAdapter(FragmentManager fm) { }
		public FragmentStatePagerAdapter(FragmentManager fm, int behavior) { }
		public abstract Fragment GetItem(int position);

		/// <summary>
		/// Builds the page view directly through OnCreateView with no saved state and no
		/// FragmentManager. The AndroidX adapter instead adds the fragment through the
		/// FragmentManager and restores its saved state.
		/// </summary>
		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var fragment = GetItem(position);
			fragment.View = fragment.OnCreateView(LayoutInflater.From(container.Context), container, null);
			container.AddView(fragment.View);
			return fragment;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
			container.RemoveView(((Fragment)@object).View);
	}
}

namespace AndroidX.ViewPager.Widget
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
		public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
	}

	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) => Position = position;
			public int Position { get; }
		}

		readonly Dictionary<int, Java.Lang.Object> pages = new();
		PagerAdapter adapter;
		int currentItem;
		int offscreenPageLimit = 1;
		public ViewPager(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		public event EventHandler<PageSelectedEventArgs> PageSelected;
		public override bool OnTouchEvent(MotionEvent e) => adapter != null;
		public override bool OnInterceptTouchEvent(MotionEvent ev) => adapter != null;
		internal override string Detail => "page " + currentItem;

		public PagerAdapter Adapter
		{
			get => adapter;
			set { adapter = value; Populate(); }
		}

		public int OffscreenPageLimit
		{
			get => offscreenPageLimit;
			// Any value is taken, including 0. The AndroidX ViewPager raises limits below 1 to 1,
			// so only this stub keeps nothing but the current page.
			set { offscreenPageLimit = value; Populate(); }
		}

		public int CurrentItem
		{
			get => currentItem;
			set
			{
				if (value == currentItem)
					return;
				currentItem = value;
				Populate();
				PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
			}
		}

		void Populate()
		{
			for (int i = 0; i < (adapter?.Count ?? 0); i++)
			{
				var inRange = Math.Abs(i - currentItem) <= offscreenPageLimit;
				if (!inRange && pages.Remove(i, out var page))
					adapter.DestroyItem(this, i, page);
				else if (inRange && !pages.ContainsKey(i))
					pages[i] = adapter.InstantiateItem(this, i);
			}
		}
	}

	public class PagerTabStrip : ViewGroup
	{
		public PagerTabStrip(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		public int TabIndicatorColor { get; set; }
		public bool DrawFullUnderline { get; set; }
		public void SetGravity(int gravity) { }
		public void SetTextColor(int color) { }
	}
}

namespace AndroidX.AppCompat.App
{
	public class AppCompatActivity : Fragment.App.FragmentActivity { }

	public class AlertDialog : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder(Context context) => dialog = new AlertDialog(context);
			public Builder SetTitle(string title) { dialog.title = title; return this; }
			public Builder SetMessage(string message) { dialog.message = message; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { (dialog.positiveText, dialog.positiveHandler) = (text, handler); return this; }
			public AlertDialog Create() => dialog;
		}

		readonly Context context;
		string title, message, positiveText;
		EventHandler<DialogClickEventArgs> positiveHandler;
		AlertDialog(Context context) => this.context = context;

		public void Show()
		{
			// No dialog is shown here: one button labelled with the title, message and button text
			// goes into the decor view, and clicking it does not dismiss anything.
			var positive = new Button(context) { Id = Android.Resource.Id.Button1, Text = $"{title}: {message} [{positiveText}]" };
			positive.Click += (sender, e) => positiveHandler?.Invoke(this, new DialogClickEventArgs(-1));
			((Activity)context).Window.DecorView.AddView(positive);
		}
	}
}
