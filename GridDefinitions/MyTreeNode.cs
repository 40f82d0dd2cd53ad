/*
 * Tree view node that carries two DateTime identifiers, its own and its parent's, plus an integer
 * type. These are the same kind of DateTime identifiers that grid definitions and note lists use.
 */
using System;

namespace GridDefinitions
{
    [Serializable()]
	public class MyTreeNode : System.Windows.Forms.TreeNode
	{
        private DateTime parentId ;
        private DateTime id ;
        private int myType;

        public DateTime ParentId
        {
            get
            {
                return parentId;
            }
            set
            {
                parentId = value;
            }
        }

        public DateTime Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public int MyType
        {
            get
            {
                return myType;
            }
            set
            {
                myType = value;
            }
        }
		public MyTreeNode(string theName, int nodeType, DateTime parent, DateTime newId)
		{
            id = newId;
            parentId = parent;
			Text = theName ;
			myType = nodeType;
			// The node type doubles as the image index, so each type value picks its own icon from
			// the tree's image list, while a selected node always shows image 3.
			ImageIndex = myType ;
			SelectedImageIndex = 3;
		}
	}
}
