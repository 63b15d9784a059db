/*
 * Pager adapter that builds one SugarFragment per MenuOption in Config and tracks the fragments
 * currently instantiated. InstantiateItem records each fragment by position and DestroyItem drops
 * it, so Fragments and getRegisteredFragment see only live pages. Page count and tab titles come
 * from Config, and getItemPositionByUrl maps a URL piece to a page index.
 */
using System.Linq;
using System.Collections.Generic;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

namespace Sugar
{
    public class SmartFragmentStatePagerAdapter: FragmentStatePagerAdapter
	{
		/// <summary>
		/// Position-to-fragment map, changed only by InstantiateItem and DestroyItem.
		/// </summary>
		SparseArray<Fragment> registeredFragments = new SparseArray<Fragment>();
		[System.Obsolete("?..?")]
		public SmartFragmentStatePagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
		{
		}

		public SmartFragmentStatePagerAdapter(FragmentManager fragmentManager, int behavior) : base(fragmentManager, behavior)
		{
		}

        [System.Obsolete("?..?")]
        public SmartFragmentStatePagerAdapter(FragmentManager fragmentManager, MenuOption[] config) : this(fragmentManager)
        {
            Config = config;
        }

        /// <summary>
        /// Config is get-only, so these constructors or a derived override are the only ways to
        /// supply it.
        /// </summary>
        public SmartFragmentStatePagerAdapter(FragmentManager fragmentManager, int behavior, MenuOption[] config) : this (fragmentManager, behavior)
        {
            Config = config;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup viewGroup, int i)
		{
			var fragment = (Fragment)base.InstantiateItem(viewGroup, i);

			// Put replaces any earlier entry stored at the same position.
			registeredFragments.Put(i, fragment);

			return fragment;
		}
		
		public override void DestroyItem(ViewGroup viewGroup, int i, Java.Lang.Object obj)
		{
			registeredFragments.Remove(i);

			base.DestroyItem(viewGroup, i, obj);
		}

		public Fragment getRegisteredFragment(int i)
		{
            return registeredFragments.Get(i);
        }

        public IEnumerable<SugarFragment> Fragments
        {
            get
            {
                if (registeredFragments == null)
                    return null;

                // Entries come out in ascending position order; every registered fragment has to
                // be a SugarFragment for the cast to succeed.
                var list = new List<SugarFragment>(registeredFragments.Size());

                for (int i = 0; i < registeredFragments.Size(); i++)
                {
                    list.Add((SugarFragment)registeredFragments.ValueAt(i));
                }
                return list;
            }
        }        
        
        public int PageCount { get; set; }

        public virtual int getItemPositionByUrl(string str)
        {
            // Gives the index of the first option whose Url contains str, or -1 when Config is
            // null or nothing matches. Example: Urls a/home and a/news with str news gives 1.
            return (this.Config?.Any(x => x.Url?.Contains(str) ?? false) ?? false)
                ? this.Config.ToList().FindIndex(0, x => x.Url?.Contains(str) ?? false)
                : -1;
        }

        public override Fragment GetItem(int i)
        {
            // Out-of-range positions yield null instead of an exception.
            if (i < 0 || i >= Config.Length)
                return null;
            var output = new SugarFragment();
            output.PageIndex = i;
            // Position 0 is titled Default, others are one-based: position 2 becomes Page # 3.
            // Tabs show Config titles instead, through GetPageTitleFormatted.
            output.Title = i == 0 ? "Default" : $"Page # {i + 1}";
            output.Url = this.Config[i].Url;
            // CreateViewPager assigns this static field before attaching the adapter, so new pages
            // see the pager.
            output.mVpPager = SugarActivity.mVpPager;
            return output;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(this.Config[position].Title);
        }

        public override int Count
        {
            get
            {
                return this.Config.Length;
            }
        }

        public virtual MenuOption[] Config { get; }
    }
}
