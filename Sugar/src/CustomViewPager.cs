/*
 * A ViewPager whose swiping can be turned off: while disabled, both touch overrides return false
 * before reaching the base, so the pager neither scrolls nor intercepts its pages' touches.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Sugar
{
    public class CustomViewPager : ViewPager
    {
        bool pagingEnabled = true;

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetPagingEnabled(bool enabled) => pagingEnabled = enabled;

        public override bool OnTouchEvent(MotionEvent e) => pagingEnabled && base.OnTouchEvent(e);

        public override bool OnInterceptTouchEvent(MotionEvent ev) => pagingEnabled && base.OnInterceptTouchEvent(ev);
    }
}
