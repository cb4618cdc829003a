/*
 * Keeps options pages in insertion order, either as ready instances or as types that are
 * instantiated lazily. Each entry is a PageInfo; enumeration builds a missing instance with
 * Activator.CreateInstance, which needs a public parameterless constructor, and stores it so later
 * enumerations yield the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Collection of options pages. Pages added by type are created on first enumeration.
    /// </summary>
    public class OptionsPageCollection : IEnumerable, IEnumerable<IOptionsPage>
    {
        public void Add(IOptionsPage page)
        {
            _pages.Add(new PageInfo { page = page });
        }

        public void Add(Type pageType)
        {
            // A null type also fails this check, because IsAssignableFrom returns false for null.
            if (!typeof(IOptionsPage).IsAssignableFrom(pageType))
            {
                throw new ArgumentException();
            }
            _pages.Add(new PageInfo { pageType = pageType });
        }

        public void Remove(IOptionsPage page)
        {
            // Matches created instances by reference; a type entry that has not been enumerated
            // yet still has page null.
            _pages.RemoveAll(p => p.page == page);
        }

        public IEnumerator GetEnumerator()
        {
            // Delegates to the generic enumerator, so both enumeration paths trigger the same lazy
            // creation.
            return ((IEnumerable<IOptionsPage>)this).GetEnumerator();
        }

        IEnumerator<IOptionsPage> IEnumerable<IOptionsPage>.GetEnumerator()
        {
            foreach (PageInfo info in _pages)
            {
                if (info.page == null)
                {
                    info.page = (IOptionsPage)Activator.CreateInstance(info.pageType);
                }
                yield return info.page;
            }
        }

        private readonly List<PageInfo> _pages = new List<PageInfo>();

        public OptionsPageCollection()
        {
        }

        private class PageInfo
        {
            public IOptionsPage page;
            public Type pageType;
        }
    }
}
