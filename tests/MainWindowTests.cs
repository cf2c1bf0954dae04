/*
 * Checks frmMain2's main jobs on a window the constructor opens for each test, with LIST as the
 * last file opened. The form and its m_tvTodoList tree are kept in fields that every test shares.
 * Dispose closes the form without the save prompt and removes the list and its backup. Tests read
 * private fields through TestHelper.Get and press menu items by field name. They then assert on
 * the tree, the details boxes, the preferences or the saved XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using uk.org.elrara.common;
using uk.org.elrara.todolistppc;
using Xunit;

namespace ToDoListPPC.Tests
{
	/// <summary>
	/// The main window's jobs, each started as Program.Main does with TestHelper.LIST as the last list opened.
	/// </summary>
	public class MainWindowTests : IDisposable
	{
		private readonly string m_sFile = TestHelper.WriteList(TestHelper.LIST);
		private readonly frmMain2 m_form;
		private readonly TreeView m_tree;

		public MainWindowTests()
		{
			// Preferences are passed as name, value pairs, so this writes a single LastOpenedFile
			// entry.
			m_form = TestHelper.Start("LastOpenedFile", m_sFile);
			m_tree = TestHelper.Get<TreeView>(m_form, "m_tvTodoList");
		}

		public void Dispose()
		{
			TestHelper.Close(m_form);
			File.Delete(m_sFile);
			File.Delete(m_sFile + ".bak");
		}

		private T Get<T>(string name)
		{
			return TestHelper.Get<T>(m_form, name);
		}

		private static CTask Task(TreeNode node)
		{
			return ((TodoListTreeNode)node).Task;
		}

		private string[] Titles(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		[Fact]
		public void StartOpensTheLastListWithCheckBoxes()
		{
			Assert.True(m_tree.CheckBoxes);
			Assert.Equal(new[] { "Paint fence", "Call plumber" }, Titles(m_tree.Nodes));
			Assert.Equal(new[] { "Buy paint", "Sand boards" }, Titles(m_tree.Nodes[0].Nodes));
			// "Call plumber" is at 100 percent in LIST, so it loads checked. Loading alone must
			// not mark the list as changed.
			Assert.True(m_tree.Nodes[1].Checked);
			Assert.False(Get<bool>("m_bDataChanged"));
		}

		[Fact]
		public void CheckingATaskCompletesItAndUncheckingReopensIt()
		{
			TreeNode node = m_tree.Nodes[0].Nodes[1];
			// The node is selected first so the details boxes show this task and their update can
			// be checked. "Sand boards" starts at 50.
			m_tree.SelectedNode = node;
			node.Checked = true;
			Assert.True(Task(node).Complete);
			Assert.Equal("100", Get<TextBox>("m_tbxPercentComplete").Text);
			node.Checked = false;
			Assert.Equal(0, Task(node).PercentComplete);
			// After unchecking, the task's percentage goes to 0, and the box shows an empty string
			// rather than "0".
			Assert.Equal("", Get<TextBox>("m_tbxPercentComplete").Text);
		}

		[Fact]
		public void ViewDetailsShowsTheSelectedTask()
		{
			m_tree.SelectedNode = m_tree.Nodes[1];
			TestHelper.Click(m_form, "mnuViewDetails");
			Assert.Same(Get<TabPage>("tabPgDetails"), Get<TabControl>("tabCtrlMain").SelectedTab);
			Assert.Equal("Call plumber", Get<TextBox>("txtTitle").Text);
		}

		[Fact]
		public void CloseListEmptiesTheTreeAndForgetsTheFile()
		{
			TestHelper.Click(m_form, "mnuToolsClose");
			Assert.Empty(m_tree.Nodes);
			Assert.Equal("", Get<string>("m_strFile"));
			// A fresh PreferencesXml rereads the file, which proves the cleared LastOpenedFile was
			// written out and not just held in memory.
			PreferencesXml preferences = new PreferencesXml();
			preferences.readFromFile();
			Assert.Equal("", preferences.getPreference("LastOpenedFile"));
		}

		[Fact]
		public void SaveWritesTheTreeNestedAndKeepsABackup()
		{
			Get<TextBox>("m_tbxProjectName").Text = "Work";
			Assert.Equal("Work", Get<Label>("m_lblProject").Text);
			TestHelper.Click(m_form, "mnuToolsSave");

			// The backup must hold the file as it was before this save, which is LIST unchanged.
			Assert.Equal(TestHelper.LIST, File.ReadAllText(m_sFile + ".bak"));
			XmlDocument doc = new XmlDocument();
			doc.Load(m_sFile);
			XmlElement list = doc.DocumentElement;
			// LIST has FILEVERSION 3, so a single save must raise it to 4.
			Assert.Equal("4", list.GetAttribute("FILEVERSION"));
			Assert.Equal("Work", list.GetAttribute("PROJECTNAME"));
			// "Rent sander" must stay two levels deep, showing that the writer nests child tasks
			// rather than flattening them. The next line confirms only two tasks sit at the top
			// level.
			Assert.Equal("Rent sander", list.SelectSingleNode("TASK[@TITLE='Paint fence']/TASK[@TITLE='Sand boards']/TASK/@TITLE").Value);
			Assert.Equal(2, list.SelectNodes("TASK").Count);
		}

		[Fact]
		public void ViewActiveAndCompleteShowOnlyThoseTasksUnderTheirParents()
		{
			// Active keeps the tasks below 100 percent: "Paint fence" (0), "Sand boards" (50) and
			// "Rent sander" (0). "Buy paint" and "Call plumber" are hidden.
			TestHelper.Click(m_form, "mnuViewActive");
			Assert.Equal(new[] { "Paint fence" }, Titles(m_tree.Nodes));
			Assert.Equal(new[] { "Sand boards" }, Titles(m_tree.Nodes[0].Nodes));
			Assert.Equal(new[] { "Rent sander" }, Titles(m_tree.Nodes[0].Nodes[0].Nodes));

			// Complete keeps "Paint fence" although it is at 0 percent, because its complete child
			// "Buy paint" has to appear under it.
			TestHelper.Click(m_form, "mnuViewComplete");
			Assert.Equal(new[] { "Paint fence", "Call plumber" }, Titles(m_tree.Nodes));
			Assert.Equal(new[] { "Buy paint" }, Titles(m_tree.Nodes[0].Nodes));
		}

		[Fact]
		public void RefreshRereadsTheFile()
		{
			// The file is rewritten behind the form's back, so only a real reread can show the new
			// title.
			File.WriteAllText(m_sFile, TestHelper.LIST.Replace("Call plumber", "Call roofer"));
			TestHelper.Click(m_form, "mnuViewRefresh");
			Assert.Equal("Call roofer", m_tree.Nodes[1].Text);
		}

		[Fact]
		public void NewTaskIsAddedAtTheTopWithTheNextId()
		{
			TestHelper.Click(m_form, "mnuNewTask");
			// The new task is appended after the two existing top-level tasks, so it sits at index
			// 2.
			Assert.Equal("New Task", m_tree.Nodes[2].Text);
			Assert.Equal(6, Task(m_tree.Nodes[2]).TaskId);
			// Get<short> must match the field's type exactly, because unboxing a short as any
			// other type throws.
			Assert.Equal(7, Get<short>("m_iNextUniqueID"));
		}

		[Fact]
		public void DetailsBoxesReachTheSelectedTask()
		{
			TreeNode node = m_tree.Nodes[0].Nodes[1];
			m_tree.SelectedNode = node;
			Get<TextBox>("txtTitle").Text = "Sand fence";
			// Each box writes straight into the selected task with no save step. Writing 100 into
			// the percentage box must also set Complete.
			Get<TextBox>("m_tbxPercentComplete").Text = "100";
			Get<TextBox>("m_tbxPriority").Text = "9";
			Get<TextBox>("txtAllocatedTo").Text = "Sam";
			Get<TextBox>("txtNotes").Text = "two coats";

			CTask task = Task(node);
			Assert.Equal("Sand fence", node.Text);
			Assert.Equal("Sand fence", task.Title);
			Assert.True(task.Complete);
			Assert.Equal(9, task.Priority);
			Assert.Equal("Sam", task.AllocatedTo);
			Assert.Equal("two coats", task.CommentsStr);
		}
	}
}
