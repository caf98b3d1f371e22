/*
 * Holds a named tree of parts: building a part with a non-null parent adds it to that parent's
 * ChildParts, so the tree grows through construction alone.
 */
using System.Collections.Generic;
using System.Collections;

namespace Infralution.Controls.VirtualTree.Samples.CustomWidget
{
    public class Part
    {
        public Part(Part parent, string name)
        {
            _parentPart = parent;
            _name = name;
            if (_parentPart != null)
            {
                // A null parent makes the part a root. Two parts built with the same name under
                // one parent become two separate children.
                parent._childParts.Add(this);
            }
        }

        private Part _parentPart;
        public Part ParentPart
        {
            get { return _parentPart; }
            set { _parentPart = value; }
        }

        private ArrayList _childParts = new ArrayList();
        public IList ChildParts {
            get { return _childParts; }
        }

        private string _name;

        public string Name {
            get { return _name; }
        }

    }
}
