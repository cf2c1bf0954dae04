/*
 * Checks that the main window opens with its four top-level menus in order. Also checks that
 * preferences written by one PreferencesXml instance come back through a new one. A name that was
 * never set, or a missing Preferences.xml in the program's folder, gives an empty string.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using uk.org.elrara.common;
using uk.org.elrara.todolistppc;
using Xunit;

namespace ToDoListPPC.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowStartsWithItsMenus()
		{
			frmMain2 form = TestHelper.Start();
			try
			{
				Assert.True(form.Visible);
				Assert.Equal(new[] { "Tools", "View", "New", "Help" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			}
			finally
			{
				TestHelper.Close(form);
			}
		}

		[Fact]
		public void PreferencesWrittenComeBackInANewInstance()
		{
			PreferencesXml preferences = new PreferencesXml();
			preferences.setPreference("LastOpenedFile", "/tmp/a.xml");
			preferences.writeToFile();

			PreferencesXml reread = new PreferencesXml();
			reread.readFromFile();
			Assert.Equal("/tmp/a.xml", reread.getPreference("LastOpenedFile"));
			// A name never set reads back as an empty string, not null.
			Assert.Equal("", reread.getPreference("Unknown"));
		}

		[Fact]
		public void MissingPreferencesFileGivesNoPreferences()
		{
			File.Delete(Path.Combine(CommonFunctions.GetApplicationPath(), "Preferences.xml"));
			PreferencesXml preferences = new PreferencesXml();
			preferences.readFromFile();
			Assert.Equal("", preferences.getPreference("LastOpenedFile"));
		}
	}
}
