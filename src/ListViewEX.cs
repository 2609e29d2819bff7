/*
 * Shows the memos of a MemoDB in a virtual-mode details list, one row per memo. Add and remove
 * calls change the backing memo list, then resync the virtual row count. Selection properties map
 * the control's selected row indices back to memos in that list. Rows are built on demand when the
 * control asks for them.
 */
using System;
using System.Windows.Forms;

namespace Memoma2010_0122
{
	class ListViewEX : ListView
	{
		public MemoDB ListedMemoDB;
		public System.Windows.Forms.ListView.SelectedIndexCollection SelectedIndicesEX;

		public ListViewEX(){
		                   VirtualMode = true;
		                   RetrieveVirtualItem  += new RetrieveVirtualItemEventHandler(ListViewEX_RetrieveVirtualItem);
		                   ListedMemoDB = new MemoDB();
		                   HideSelection = false;
		                   View = View.Details;
		                   SelectedIndicesEX = new System.Windows.Forms.ListView.SelectedIndexCollection(this);
		                  }
		
		/// <summary>
		/// Must run after every change to Memos; otherwise the control asks for rows beyond the
		/// list or omits new memos.
		/// </summary>
		private void SetVirtualListSize()
		{
			VirtualListSize = ListedMemoDB.Memos.Count;
		}

		public void AddMemo(Memo m)
		{
			ListedMemoDB.Add(m);
			SetVirtualListSize();
		}

		public void RemoveMemo(Memo m)
		{
			ListedMemoDB.Remove(m);
			SetVirtualListSize();
		}

		public void RemoveSelectedMemo()
		{
			if(SelectedIndices.Count != 0){
				ListedMemoDB.Remove(ListedMemoDB.Memos[SelectedIndices[0]]);
				SetVirtualListSize();
			}
		}

		public void RemoveSelectedMemos()
		{
			if(SelectedIndices.Count != 0){
				// Loops over a separate MemoDB built from the selection, so removing from Memos
				// does not change the collection being looped over.
				foreach(Memo m in SelectedMemoDB.Memos){
					ListedMemoDB.Memos.Remove(m);
				}
				SetVirtualListSize();
			}
		}
		
		public MemoDB SelectedMemoDB {
			get {
				MemoDB _MemoDB = new MemoDB();
				if(this.SelectedIndices.Count != 0){
					foreach(int i in SelectedIndices){
						_MemoDB.Memos.Add(ListedMemoDB.Memos[i]);
					}
				}
				return _MemoDB;
			}
		}

		public Memo SelectedMemo {
			get {
				if(SelectedIndices.Count != 0){
					return ListedMemoDB.Memos[SelectedIndex];
				}else{
					return null;
				}
			}
		}

		public string SelectedText {
			get {
				if(SelectedMemo != null){
					return SelectedMemo.Text;
				}
				else
				{
					return "";
				}
			}
			// With no selection, the assigned value is dropped.
			set {
				if(SelectedMemo != null){
					SelectedMemo.Text = value; 
				}
			}
		}

		public int SelectedIndex {
			get {
				if(SelectedIndices.Count != 0){
					// Gives the first selected row, or -1 when none is selected; SelectedMemo
					// reads this.
					return SelectedIndices[0];
				}else{
					return -1;
				}
			}
		}

		private void ListViewEX_RetrieveVirtualItem(Object sender, RetrieveVirtualItemEventArgs e)
		{
			ListViewItem LVI = new ListViewItem();
			LVI.Text = ListedMemoDB.Memos[e.ItemIndex].Text;
			// Second column shows the text's character count, e.g. "abc" gives "3".
			LVI.SubItems.Add(LVI.Text.Length.ToString());
			e.Item = LVI;
		}
		

	}
}
