/*
 * Inspector property attribute with one option flag, false by default.
 */
using UnityEngine;

namespace ZallaNor
{
    public class TagSelectorAttribute : PropertyAttribute
    {
        public bool UseDefaultTagFieldDrawer = false;
    }
}
