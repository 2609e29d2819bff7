using System.Windows.Forms;

namespace Memoma2010_0122
{
	/// <summary>
	/// Tree view with no members of its own yet.
	/// </summary>
	class TreeEditor : TreeView
	{
		public TreeEditor(){
		}
	} // class TreeEditor
} // namespace Memoma2010_0122
