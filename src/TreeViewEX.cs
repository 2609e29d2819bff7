/*
 * Keeps a keyword tree that is persisted in a text file, where each line holds the full path of
 * one leaf with segments separated by backslashes. The constructor rebuilds the tree from that
 * file, merging shared path prefixes, and each editing method rewrites the whole file from the
 * current leaves. Keyword queries flatten nodes, treating any node whose text starts with '@' as a
 * group that is replaced by its children. Cut and copy push deep copies of nodes onto an internal
 * stack, and the paste methods pop every entry from it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;

namespace Memoma2010_0122
{
class TreeViewEX : TreeView
{
    #region member data

  
        
    /// <summary>
    /// A relative name, so it resolves against the process's current directory; it is set before
    /// the constructor loads, and changing it later does not reload the tree.
    /// </summary>
    public string IniFileName { get; set; }
    /// <summary>
    /// Holds deep copies waiting to be pasted; ClearTreeNodeClipBoard sets it to null and CopyNode
    /// recreates it.
    /// </summary>
    public Stack<TreeNode> TreeNodeClipBoard = new Stack<TreeNode>();
    public char Delimiter { get; set; }


    /// <summary>
    /// True whenever the stack object exists, even when it holds no nodes.
    /// </summary>
    public bool IsTreeNodeClipBoardUsed {
         get {return !(TreeNodeClipBoard == null);}
    }
    #endregion

    public TreeViewEX()
    {
        IniFileName = "Finder.ini";
        Delimiter = '\\';
        this.FullRowSelect = true;
        // When the file is missing, this adds a single root with empty text instead.
        LoadTreeNodesFromIniFile();
    }

    #region 表示ツリーノードの操作
    public void AddChildNodeOfSelectedNode(string text)
    {
        if (this.SelectedNode == null) return;
        // The duplicate check covers direct children only; the same text may still appear deeper
        // in the tree or elsewhere.
        if (IsANodeContainsNodeWith(this.SelectedNode, text)) return;

        TreeNode tn = new TreeNode(text);
        this.SelectedNode.Nodes.Add(tn);
        this.SelectedNode = tn;
        SaveTreeNodesToIniFile();
    }

    public void AddNodeToBaseNodes(string text)
    {
        if (IsRootNodesContains(text)) return;
        TreeNode tn = new TreeNode(text);
        this.Nodes.Add(tn);
        this.SelectedNode = tn;
        SaveTreeNodesToIniFile();

    }

    public void RemoveSelectedNode()
    {
        if (this.SelectedNode == null) return;

        SelectedNode.Remove();
        SaveTreeNodesToIniFile();
    }
    public List<string> GetRootKeyWords()
    {
        List<string> list = new List<string>();
        if (this.Nodes.Count == 0) {
            list.Add("");
            return list;
        }

        foreach (TreeNode tn in this.Nodes) {
            GetKeyWordsWithOutAtMark(list, tn);
        }
        return list;
    }

    public List<string> GetANodeKeyWords(TreeNode tn)
    {
        List<string> list = new List<string>();
        if (tn.Nodes.Count == 0) {
            list.Add("");
            return list;
        }

        foreach (TreeNode node in tn.Nodes) {
            GetKeyWordsWithOutAtMark(list, node);
        }
        return list;
    }

    /// <summary>
    /// Recurses through '@' nodes without adding them, and adds a non-'@' node without descending
    /// into it. A '@' node with no children contributes nothing.
    /// </summary>
    public void GetKeyWordsWithOutAtMark(List<string> list, TreeNode tn)
    {
        if (tn.Text.Length > 0 && tn.Text[0] == '@') {
            foreach (TreeNode node in tn.Nodes) {
                GetKeyWordsWithOutAtMark(list, node);
            }
            return;
        }
        list.Add(tn.Text);
    }

    public List<string> GetSelectedNodeKeyWords()
    {
        List<string> list = new List<string>();
        if (this.SelectedNode != null) {
            // FullPath joins texts with the control's PathSeparator, which defaults to a backslash
            // like Delimiter. Selecting "Project" under "Work" gives ["Work", "Project"]; unlike
            // the other queries, '@' ancestors are kept.
            list.AddRange(this.SelectedNode.FullPath.Split(Delimiter));
        } else {
            list.Add("");
        }

        return list;
    }

    public static bool IsANodeContainsNodeWith(TreeNode n, string s)
    {
        if (n.Nodes.Count == 0) return false;

        foreach (TreeNode node in n.Nodes) {
            // Exact, case-sensitive comparison.
            if (s == node.Text) return true;
        }
        return false;
    }

    public bool IsRootNodesContains(string s)
    {
        if (Nodes.Count == 0) return false;

        foreach (TreeNode node in Nodes) {
            if (s == node.Text) return true;
        }
        return false;

    }

    private TreeNode FindRootNodeWith(String s)
    {
        if (Nodes.Count == 0) return null;

        foreach (TreeNode node in Nodes) {
            if (s == node.Text) return node;
        }
        return null;
    }

    #endregion 表示ツリーノードの操作

    #region iniファイルの読み込みと記入
    //ツリーノードをファイルから読み込む
    public void LoadTreeNodesFromIniFile()
    {
        if (File.Exists(this.IniFileName)) {
            StreamReader sr = new StreamReader(this.IniFileName);
            List<string> list = new List<string>();
            //fullpathを行ごとに

            while (sr.Peek() >= 0) {
                list.Add(sr.ReadLine());
            }
            sr.Close();

            TreeNode tn;
            //fullpathをノードに分割

            foreach (string fl in list) {
                // For "A\B\C" the loop finds or creates root "A", then descends, reusing a child
                // whose text matches or creating one. An empty line gives a root with empty text.
                string[] array = fl.Split('\\');
                //配列array:ノードに分割された要素

                //rootnodeText=array[0] が辺り管の子供に存在しない時rootnode作る
                if (!IsRootNodesContains(array[0])) {
                    tn = new TreeNode(array[0]);
                    this.Nodes.Add(tn);
                } else {
                    //rootnodeText=array[0] が辺り管の子供に存在する時そのrootnodeを探して代入
                    tn = FindRootNodeWith(array[0]);
                }
                //add all nodes from array[0]
                for (int i = 1; i < array.Length; ++i) {
                    bool isNodeExists = false;

                    foreach (TreeNode node in tn.Nodes) {
                        if (array[i] == node.Text) {
                            tn = node;
                            isNodeExists = true;
                            break;
                        }
                    }
                    if (!isNodeExists) {
                        TreeNode itn = new TreeNode(array[i]);
                        tn.Nodes.Add(itn);
                        tn = itn;
                    }
                }
                // Runs after every line, so the tree ends fully expanded.
                this.ExpandAll();
            }
        } else {
            this.Nodes.Add(new TreeNode(""));
        }
    }


    /// <summary>
    /// Overwrites the file with only leaf paths. Each inner node lies on some leaf's path, so the
    /// shape reloads, though same-named siblings merge into one on load.
    /// </summary>
    private void SaveTreeNodesToIniFile()
    {
        StreamWriter sw = new StreamWriter(this.IniFileName);
        foreach (string s in getLeavesFullPaths()) {
            sw.WriteLine(s);
        }
        sw.Close();
    }

    private List<string> getLeavesFullPaths()
    {
        List<string> list = new List<string>();

        foreach (TreeNode node in this.Nodes) {
            List<string> tmp = getLeavesFullPaths(node);
            if (tmp.Count > 0) list.AddRange(tmp);
        }
        return list;
    }

    private List<string> getLeavesFullPaths(TreeNode tn)
    {
        List<string> list = new List<string>();
        fullPathAdder(list, tn);
        return list;
    }

    private void fullPathAdder(List<string> list, TreeNode node)
    {
        if (node == null) return;

        // A node without children counts as a leaf and contributes its FullPath.
        if (node.Nodes.Count == 0) {
            list.Add(node.FullPath);
            return;
        }

        foreach (TreeNode n in node.Nodes) {
            fullPathAdder(list, n);
        }
    }
    #endregion


    #region クリップボード操作

    public void SelectedNodeGoUp()
    {

    }

    /// <summary>
    /// クリップボードをクリアします。
    /// </summary>
    public void ClearTreeNodeClipBoard()
    {
        this.TreeNodeClipBoard = null;
    }

    public void CutNode()
    {
        if (this.SelectedNode == null) return;

        // The copy is deep, so the clipboard keeps the subtree after the original is removed.
        CopyNode();
        this.SelectedNode.Remove();

        SaveTreeNodesToIniFile();
        return;
    }

    /// <summary>
    /// クリップボードに選択中のキーワードノードをコピーします。
    /// </summary>
    public void CopyNode()
    {
        if (this.SelectedNode == null) return;

        // Repeated copies pile up on the stack until a paste empties it; the last node copied is
        // popped first.
        if (TreeNodeClipBoard == null) TreeNodeClipBoard = new Stack<TreeNode>();

        TreeNode tn = new TreeNode(this.SelectedNode.Text);
        TreeNodeClipBoard.Push(tn);
        CopySubtreeNodesRecursion(SelectedNode, tn);
    }

    public void CopySubtreeNodesRecursion(TreeNode original, TreeNode copied)
    {
        foreach (TreeNode n in original.Nodes) {
            TreeNode newNode = new TreeNode(n.Text);
            copied.Nodes.Add(newNode);
            CopySubtreeNodesRecursion(n, newNode);
        }
    }

    public void PasteAsChild()
    {
        if (this.SelectedNode == null) return;

        if (TreeNodeClipBoard == null) return;

        // Each popped node is appended, so copying X then Y yields children "…, Y, X"; the stack
        // ends empty but not null.
        while (TreeNodeClipBoard.Count > 0) {
            SelectedNode.Nodes.Add(this.TreeNodeClipBoard.Pop());
        }

        SaveTreeNodesToIniFile();
        SelectedNode.ExpandAll();
    }

    public void PastePrev()
    {
        if (this.SelectedNode == null) return;
        if (TreeNodeClipBoard == null) return;

        if (SelectedNode.Parent == null) {
            while (TreeNodeClipBoard.Count > 0) {
                // Every insert pushes the selected node one place right, so its Index grows. With
                // siblings [S] and X then Y copied, the result is [Y, X, S].
                Nodes.Insert(SelectedNode.Index, TreeNodeClipBoard.Pop());
            }
        } else {
            while (TreeNodeClipBoard.Count > 0) {
                SelectedNode.Parent.Nodes.Insert(SelectedNode.Index, TreeNodeClipBoard.Pop());
            }
        }

        SaveTreeNodesToIniFile();
        SelectedNode.ExpandAll();
    }

    public void PasteNext()
    {
        if (this.SelectedNode == null) return;

        if (TreeNodeClipBoard == null) return;

        // Inserting before the current next sibling keeps copy order: [S, N] becomes [S, X, Y, N].
        // Without a next sibling, appending gives [S, Y, X].
        if (SelectedNode.NextNode != null) {
            if (SelectedNode.Parent == null) {
                while (TreeNodeClipBoard.Count > 0) {
                    Nodes.Insert(SelectedNode.NextNode.Index, TreeNodeClipBoard.Pop());
                }
            } else {
                while (TreeNodeClipBoard.Count > 0) {
                    SelectedNode.Parent.Nodes.Insert(SelectedNode.NextNode.Index, TreeNodeClipBoard.Pop());
                }
            }
        } else {
            if (SelectedNode.Parent == null) {
                while (TreeNodeClipBoard.Count > 0) {
                    Nodes.Add(TreeNodeClipBoard.Pop());
                }
            } else {
                while (TreeNodeClipBoard.Count > 0) {
                    SelectedNode.Parent.Nodes.Add(TreeNodeClipBoard.Pop());
                }
            }
        }

        SaveTreeNodesToIniFile();
        SelectedNode.ExpandAll();
    }
    #endregion

    #region ノードの順位操作/左右移動/名前変更

    /// <summary>
    /// Removes the selected node, then inserts it at the index its previous sibling now has: [P, S]
    /// becomes [P], then [S, P].
    /// </summary>
    public void MoveToUp()
    {
        if (this.SelectedNode.PrevNode == null) {
            return;
        }

        TreeNode prev = SelectedNode.PrevNode;
        TreeNode before = SelectedNode;
        TreeNode parent = SelectedNode.Parent;

        before.Remove();


        if (parent == null) {
            Nodes.Insert(prev.Index, before);
            SelectedNode = before;
            SaveTreeNodesToIniFile();
            return;
        }

        parent.Nodes.Insert(prev.Index, before);
        SelectedNode = before;
        SaveTreeNodesToIniFile();
        return;
    }

    /// <summary>
    /// Moves the next sibling in front of the selected node instead of moving the selected node:
    /// [S, N] becomes [N, S].
    /// </summary>
    public void MoveToDown()
    {
        if (this.SelectedNode.NextNode == null) {
            return;
        }

        TreeNode after = SelectedNode;
        TreeNode before = SelectedNode.NextNode;
        TreeNode parent = SelectedNode.Parent;

        before.Remove();

        if (parent == null) {
            Nodes.Insert(after.Index, before);
            SelectedNode = after;
            SaveTreeNodesToIniFile();
            return;
        }
        parent.Nodes.Insert(after.Index, before);
        SelectedNode = after;
        SaveTreeNodesToIniFile();
        return;
    }

    /// <summary>
    /// The selected node becomes the first child of its next sibling. For [S, N] where N has child
    /// C, N's children become [S, C]; FirstNode.Index is always 0.
    /// </summary>
    public void MoveToRight()
    {
        if (this.SelectedNode.NextNode == null) {
            return;
        }

        TreeNode after = SelectedNode;
        TreeNode before = SelectedNode.NextNode;

        after.Remove();

        if (before.Nodes.Count == 0) {
            before.Nodes.Add(after);
            SelectedNode = after;
            SaveTreeNodesToIniFile();
            return;
        } else {
            before.Nodes.Insert(before.FirstNode.Index, after);
            SelectedNode = after;
            SaveTreeNodesToIniFile();
            return;
        }
    }

    /// <summary>
    /// The selected node becomes the sibling right after its parent. With roots [P, Q] and P's
    /// child S, the roots become [P, S, Q].
    /// </summary>
    public void MoveToLeft()
    {
        if (this.SelectedNode.Parent == null) {
            return;
        }

        TreeNode before = this.SelectedNode.Parent;
        TreeNode after = SelectedNode;

        after.Remove();

        // Chooses the collection that holds the parent: the root collection or the grandparent's
        // children.
        TreeNodeCollection tnc = (before.Parent == null) ? Nodes : before.Parent.Nodes;

        if (before.NextNode == null) {
            tnc.Add(after);
            SelectedNode = after;
            SaveTreeNodesToIniFile();
            return;
        } else {
            tnc.Insert(before.NextNode.Index, after);

            SelectedNode = after;
            SaveTreeNodesToIniFile();
            return;
        }
    }

    public void RenameSelectedNode(string text)
    {
        if (SelectedNode == null) return;
        // No duplicate check among siblings; same-named siblings merge into one on the next load.
        SelectedNode.Text = text;
        SaveTreeNodesToIniFile();
    }		
    #endregion

    #region designer code

    private void InitializeComponent()
    {
            this.SuspendLayout();
            // 
            // TreeViewEX
            // 
            this.AllowDrop = true;
            this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FullRowSelect = true;
            this.LabelEdit = true;
            this.ResumeLayout(false);
    }

    #endregion
}
}
