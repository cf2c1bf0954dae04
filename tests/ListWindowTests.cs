/*
 * Runs the same list-window jobs against both frmMain2 and frmMain, with each xUnit theory row
 * naming the form type to start. Each test instance gets its own temporary copy of TestHelper.LIST
 * from the field initializer. Start writes a preferences file whose LastOpenedFile points at that
 * copy, then shows the form. Tests then drive private controls and menu items through TestHelper's
 * reflection helpers. Dispose closes the form without the save prompt and deletes both the list
 * and the backup a save leaves beside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using uk.org.elrara.todolistppc;
using Xunit;

namespace ToDoListPPC.Tests
{
	/// <summary>
	/// Jobs that frmMain2 and the earlier frmMain both offer, each window started with TestHelper.LIST as the last list opened.
	/// </summary>
	public class ListWindowTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test case, so each case, and each form type, works
		/// on its own file.
		/// </summary>
		private readonly string m_sFile = TestHelper.WriteList(TestHelper.LIST);
		private Form m_form;

		public void Dispose()
		{
			TestHelper.Close(m_form);
			File.Delete(m_sFile);
			// A save keeps the previous contents in a ".bak" file beside the list, so that file
			// must be removed too.
			File.Delete(m_sFile + ".bak");
		}

		private T Get<T>(string name)
		{
			return TestHelper.Get<T>(m_form, name);
		}

		/// <summary>
		/// Must run before Get, because Get reads m_form.
		/// </summary>
		private TreeView Start(Type formType)
		{
			m_form = TestHelper.Start(formType, "LastOpenedFile", m_sFile);
			return Get<TreeView>("m_tvTodoList");
		}

		[Theory]
		[InlineData(typeof(frmMain2))]
		[InlineData(typeof(frmMain))]
		public void SavingUnderAFilterKeepsTheHiddenTasks(Type formType)
		{
			Start(formType);
			TestHelper.Click(m_form, "mnuViewActive");
			// Editing the project name marks the list as changed, so the save that follows has
			// something to write.
			Get<TextBox>("m_tbxProjectName").Text = "Work";
			TestHelper.Click(m_form, "mnuToolsSave");

			XmlDocument doc = new XmlDocument();
			doc.Load(m_sFile);
			// LIST holds five TASK elements. The file must still have all of them, including "Buy
			// paint" and "Call plumber", which are both at 100 percent and hidden by the Active
			// view.
			Assert.Equal(5, doc.SelectNodes("//TASK").Count);
			Assert.NotNull(doc.SelectSingleNode("TODOLIST/TASK[@TITLE='Paint fence']/TASK[@TITLE='Buy paint']"));
			Assert.NotNull(doc.SelectSingleNode("TODOLIST/TASK[@TITLE='Call plumber']"));
		}

		[Theory]
		[InlineData(typeof(frmMain2))]
		[InlineData(typeof(frmMain))]
		public void CancellingOpenKeepsUnsavedChanges(Type formType)
		{
			Start(formType);
			Get<TextBox>("m_tbxProjectName").Text = "Work";
			// CancelDialogs closes every modal dialog that Open raises, as a user pressing cancel
			// would. The list must therefore stay marked as changed, and the file must keep LIST's
			// exact text.
			TestHelper.CancelDialogs(() => TestHelper.Click(m_form, "mnuToolsOpen"));
			Assert.True(Get<bool>("m_bDataChanged"));
			Assert.Equal(TestHelper.LIST, File.ReadAllText(m_sFile));
		}

		[Theory]
		[InlineData(typeof(frmMain2))]
		[InlineData(typeof(frmMain))]
		public void ContextMenuAddsAChildAndDeletesASubtaskWithItsChildren(Type formType)
		{
			TreeView tree = Start(formType);
			Menu.MenuItemCollection items = tree.ContextMenu.MenuItems;
			// The items are later reached by index, so this order fixes items[2] as New Child and
			// items[3] as Delete.
			Assert.Equal(new[] { "Details", "Refresh", "New Child", "Delete" }, items.Cast<MenuItem>().Select(m => m.Text));

			tree.SelectedNode = tree.Nodes[1];
			items[2].PerformClick();
			Assert.Equal("New Task", tree.Nodes[1].Nodes[0].Text);
			// The new child gets 6 because LIST's NEXTUNIQUEID is 6.
			Assert.Equal(6, ((TodoListTreeNode)tree.Nodes[1].Nodes[0]).Task.TaskId);

			// "Sand boards" has the child "Rent sander". Deleting it must remove both, leaving
			// only "Buy paint" under "Paint fence".
			tree.SelectedNode = tree.Nodes[0].Nodes[1];
			items[3].PerformClick();
			Assert.Equal(new[] { "Buy paint" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(2, tree.Nodes.Count);
		}

		[Theory]
		[InlineData(typeof(frmMain2))]
		[InlineData(typeof(frmMain))]
		public void NewChildDeleteAndDetailsWithNothingSelectedChangeNothing(Type formType)
		{
			TreeView tree = Start(formType);
			tree.SelectedNode = null;
			tree.ContextMenu.MenuItems[2].PerformClick();
			tree.ContextMenu.MenuItems[3].PerformClick();
			// With no node selected, typing into every details box must reach no task and throw
			// nothing.
			foreach (string box in new[] { "txtTitle", "txtAllocatedTo", "txtTimeEstimate", "m_tbxPercentComplete", "m_tbxPriority", "m_tbxStartDate", "m_tbxDueDate", "m_tbxCompletedDate", "txtNotes" })
				Get<TextBox>(box).Text = "1";
			Assert.Equal(2, tree.Nodes.Count);
			Assert.Equal(2, tree.Nodes[0].Nodes.Count);
			Assert.Empty(tree.Nodes[1].Nodes);
		}
	}
}
