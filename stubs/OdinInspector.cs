// Stand-in for Odin Inspector (Sirenix.OdinInspector), which no package registry serves: the inspector
// attributes the game's scripts use. They only arrange the editor's inspector and do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group) { }
    }

    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab) { }

        public TabGroupAttribute(string group, string tab) { }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name) { }
    }
}
