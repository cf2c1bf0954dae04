/*
 * Covers sorting the main tree and the settings dialog's font size. The sort test opens LIST and
 * changes the sort combo boxes, checking both levels of the tree after each change. The settings
 * tests check what FrmSettings hands back on Save and on Cancel. They also check that a size saved
 * from the main window still holds in a window opened later.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using uk.org.elrara.todolistppc;
using Xunit;

namespace ToDoListPPC.Tests
{
	public class SortAndSettingsTests
	{
		private static string[] Titles(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		[Fact]
		public void SortByTitleReordersEveryLevelInTheChosenDirection()
		{
			string file = TestHelper.WriteList(TestHelper.LIST);
			frmMain2 form = TestHelper.Start("LastOpenedFile", file);
			try
			{
				TreeView tree = TestHelper.Get<TreeView>(form, "m_tvTodoList");
				ComboBox sortBy = TestHelper.Get<ComboBox>(form, "m_cmbSortBy");
				ComboBox direction = TestHelper.Get<ComboBox>(form, "m_cmbSortDirection");
				// A child node is selected first, so the re-sorts below run with a selection in
				// place.
				tree.SelectedNode = tree.Nodes[0].Nodes[0];

				// Changing only the direction here leaves the file's order as it was.
				direction.SelectedIndex = 1;
				Assert.Equal(new[] { "Paint fence", "Call plumber" }, Titles(tree.Nodes));
				Assert.Equal(new[] { "Buy paint", "Sand boards" }, Titles(tree.Nodes[0].Nodes));

				// With direction index 1 the titles come out descending. "Paint fence" comes
				// before "Call plumber", and "Sand boards" before "Buy paint".
				sortBy.SelectedItem = "Title";
				Assert.Equal(new[] { "Paint fence", "Call plumber" }, Titles(tree.Nodes));
				Assert.Equal(new[] { "Sand boards", "Buy paint" }, Titles(tree.Nodes[0].Nodes));

				// Index 0 reverses this to ascending. "Paint fence" moves to index 1, so its
				// children are now read from Nodes[1], and the sort marks the list as changed.
				direction.SelectedIndex = 0;
				Assert.Equal(new[] { "Call plumber", "Paint fence" }, Titles(tree.Nodes));
				Assert.Equal(new[] { "Buy paint", "Sand boards" }, Titles(tree.Nodes[1].Nodes));
				Assert.True(TestHelper.Get<bool>(form, "m_bDataChanged"));
			}
			finally
			{
				TestHelper.Close(form);
				File.Delete(file);
			}
		}

		[Fact]
		public void SettingsSaveHandsBackTheChosenSizeAndCancelKeepsTheFont()
		{
			FrmSettings settings = new FrmSettings(new Font("Tahoma", 8), 268);
			settings.Show();
			ComboBox sizes = TestHelper.Get<ComboBox>(settings, "m_cmbFontSize");
			// An 8-point font preselects the "Smaller - 8" entry.
			Assert.Equal("Smaller - 8", sizes.SelectedItem);
			sizes.SelectedItem = "Large - 12";
			TestHelper.Get<Button>(settings, "m_btnSave").PerformClick();
			Assert.Equal(DialogResult.OK, settings.GetDialogResult);
			Assert.Equal(12, settings.Font.Size);

			settings = new FrmSettings(new Font("Tahoma", 8), 268);
			settings.Show();
			TestHelper.Get<ComboBox>(settings, "m_cmbFontSize").SelectedItem = "Large - 12";
			TestHelper.Get<Button>(settings, "m_btnCancel").PerformClick();
			Assert.Equal(DialogResult.Cancel, settings.GetDialogResult);
			// Cancel hands back the font the dialog was given, whatever size was picked.
			Assert.Equal(8, settings.Font.Size);
		}

		[Fact]
		public void FontSizeChosenInSettingsHoldsAfterANewStart()
		{
			// With no arguments, Start writes an empty preferences file, so the font size is not
			// carried over from an earlier test.
			frmMain2 form = TestHelper.Start();
			// The settings menu item opens FrmSettings modally, and the Click call does not return
			// until it closes. The WinForms timer still ticks inside that modal loop. It stops
			// first so it acts only once, picks a size, saves, and closes the dialog so the Click
			// can return.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				timer.Stop();
				FrmSettings settings = Application.OpenForms.OfType<FrmSettings>().Single();
				try
				{
					TestHelper.Get<ComboBox>(settings, "m_cmbFontSize").SelectedItem = "Large - 12";
					TestHelper.Get<Button>(settings, "m_btnSave").PerformClick();
				}
				finally
				{
					settings.Close();
				}
			};
			timer.Start();
			TestHelper.Click(form, "mnuToolsSettings");
			Assert.Equal(12, TestHelper.Get<TreeView>(form, "m_tvTodoList").Font.Size);
			TestHelper.Close(form);

			// This window is built directly, without TestHelper.Start, so the preferences file is
			// not rewritten. A 12-point tree can therefore come only from what the earlier save
			// stored.
			form = new frmMain2();
			form.Show();
			Assert.Equal(12, TestHelper.Get<TreeView>(form, "m_tvTodoList").Font.Size);
			TestHelper.Close(form);
		}
	}
}
