using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using uk.org.elrara.common;
using uk.org.elrara.todolistppc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ToDoListPPC.Tests
{
	/// <summary>
	/// Reaches the forms' private members, and starts frmMain2 as Program.Main does, with the
	/// preferences file beside the program written first.
	/// </summary>
	static class TestHelper
	{
		public const string LIST = @"<TODOLIST FILEFORMAT=""6"" PROJECTNAME=""Home"" NEXTUNIQUEID=""6"" FILEVERSION=""3"">
<TASK ID=""1"" TITLE=""Paint fence"" PERCENTDONE=""0"" PRIORITY=""4"">
<TASK ID=""2"" TITLE=""Buy paint"" PERCENTDONE=""100"" PRIORITY=""2""/>
<TASK ID=""3"" TITLE=""Sand boards"" PERCENTDONE=""50"" PRIORITY=""6""><TASK ID=""5"" TITLE=""Rent sander"" PERCENTDONE=""0""/></TASK>
</TASK>
<TASK ID=""4"" TITLE=""Call plumber"" PERCENTDONE=""100"" PRIORITY=""8""/>
</TODOLIST>";

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
		}

		public static void Click(object o, string menuItem)
		{
			Get<MenuItem>(o, menuItem).PerformClick();
		}

		public static string WriteList(string xml)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, xml);
			return path;
		}

		/// <summary>
		/// Writes the preferences (name, value pairs; none gives an empty file) and starts the main window.
		/// </summary>
		public static frmMain2 Start(params string[] prefs)
		{
			return (frmMain2)Start(typeof(frmMain2), prefs);
		}

		/// <summary>
		/// Starts frmMain2 or the earlier frmMain in the same way.
		/// </summary>
		public static Form Start(Type formType, params string[] prefs)
		{
			File.Delete(Path.Combine(CommonFunctions.GetApplicationPath(), "Preferences.xml"));
			PreferencesXml preferences = new PreferencesXml();
			for (int i = 0; i < prefs.Length; i += 2)
				preferences.setPreference(prefs[i], prefs[i + 1]);
			preferences.writeToFile();
			Form form = (Form)Activator.CreateInstance(formType);
			form.Show();
			return form;
		}

		/// <summary>
		/// Runs the action while closing every dialog it opens, as a user cancelling it would.
		/// </summary>
		public static void CancelDialogs(Action action)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
					dialog.Close();
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
		}

		/// <summary>
		/// Closes without the save prompt.
		/// </summary>
		public static void Close(Form form)
		{
			Set(form, "m_bDataChanged", false);
			form.Close();
			form.Dispose();
		}
	}
}
