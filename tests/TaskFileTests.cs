/*
 * Tests CTask's TASK element format and CommonFunctions' date conversions. Read parses one TASK
 * element into a new CTask, and Write serialises a task back to an element. The attribute
 * round-trip, range checks, missing title, culture and unset-value tests rely on these two
 * helpers. The percentage and date tests call CTask's properties and CommonFunctions directly.
 * Each test is self-contained, apart from one that switches the thread's culture and restores it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using uk.org.elrara.todolistppc;
using Xunit;

namespace ToDoListPPC.Tests
{
	/// <summary>
	/// The list file's TASK format, as CTask reads and writes it, and the OLE dates it uses.
	/// </summary>
	public class TaskFileTests
	{
		private static CTask Read(string taskXml)
		{
			XmlDocument doc = new XmlDocument();
			// The string must be a single well-formed TASK element, which becomes the document
			// element handed to readFromXml.
			doc.LoadXml(taskXml);
			CTask task = new CTask();
			task.readFromXml(doc.DocumentElement);
			return task;
		}

		private static XmlElement Write(CTask task)
		{
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			// writeToXml and endWriteToXml are both needed for the output to load as one complete
			// element.
			task.writeToXml(writer);
			task.endWriteToXml(writer);
			writer.Close();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.ToString());
			return doc.DocumentElement;
		}

		[Fact]
		public void TaskReadAndWrittenKeepsItsColoursAndAttributes()
		{
			// Every value must come back as the exact same string, so any reformatting of a
			// number, colour or date fails the test.
			string[,] attributes = {
				{ "ID", "12" }, { "TITLE", "Paint fence" }, { "COLOR", "255" }, { "TEXTCOLOR", "65280" },
				{ "TEXTWEBCOLOR", "#00FF00" }, { "WEBCOLOR", "#FF0000" }, { "PRIORITYCOLOR", "16711680" },
				{ "PRIORITYWEBCOLOR", "#0000FF" }, { "PERCENTDONE", "40" }, { "PRIORITY", "7" }, { "PERSON", "Sam" },
				{ "CATEGORY", "Garden" }, { "STATUS", "doing" }, { "POS", "3" }, { "RISK", "2" }, { "VERSION", "1.1" },
				{ "COMMENTS", "two coats" }, { "DUEDATE", "36526" }, { "CREATEDBY", "Jo" }, { "PERSON1", "Kim" },
				{ "TIMEESPENTUNITS", "D" }, { "TIMEESTUNITS", "W" } };
			string xml = "<TASK";
			for (int i = 0; i < attributes.GetLength(0); i++)
				xml += " " + attributes[i, 0] + "=\"" + attributes[i, 1] + "\"";

			XmlElement written = Write(Read(xml + "/>"));

			for (int i = 0; i < attributes.GetLength(0); i++)
				Assert.Equal(attributes[i, 1], written.GetAttribute(attributes[i, 0]));
		}

		[Fact]
		public void CompleteAndPercentCompleteSetEachOther()
		{
			CTask task = new CTask();
			// Each property drives the other: Complete true gives 100, 40 clears Complete,
			// Complete false gives 0, and 100 sets Complete.
			task.Complete = true;
			Assert.Equal(100, task.PercentComplete);
			task.PercentComplete = 40;
			Assert.False(task.Complete);
			task.Complete = false;
			Assert.Equal(0, task.PercentComplete);
			task.PercentComplete = 100;
			Assert.True(task.Complete);
		}

		[Fact]
		public void OutOfRangeValuesKeepTheOldValue()
		{
			// Each value here is expected to be refused, leaving the defaults ID 0, percentage 0,
			// priority 5 and position 0.
			CTask task = Read("<TASK ID=\"16385\" TITLE=\"t\" PERCENTDONE=\"101\" PRIORITY=\"11\" POS=\"101\"/>");
			Assert.Equal(0, task.TaskId);
			Assert.Equal(0, task.PercentComplete);
			Assert.Equal(5, task.Priority);
			Assert.Equal(0, task.Position);
			task.PercentComplete = 30;
			// A setter given an out-of-range value also keeps the earlier value, here 30.
			task.PercentComplete = -1;
			Assert.Equal(30, task.PercentComplete);
		}

		[Fact]
		public void TaskWithoutTitleIsStillRead()
		{
			// There is no TITLE attribute, yet the other values must still load, and PERCENTDONE
			// 100 sets Complete.
			CTask task = Read("<TASK ID=\"7\" PRIORITY=\"2\" PERCENTDONE=\"100\"/>");
			Assert.Equal(7, task.TaskId);
			Assert.Equal(2, task.Priority);
			Assert.True(task.Complete);
		}

		[Fact]
		public void FractionsAreReadAndWrittenWithAPointInAnyCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// German formatting uses a comma as the decimal separator, so any culture-sensitive
			// parse or format would misread or rewrite "36526.5".
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				CTask task = Read("<TASK TITLE=\"t\" STARTDATE=\"36526.5\" TIMESPENT=\"1.5\" TIMEESTIMATE=\"2.5\"/>");
				// 36526 is 1 January 2000 as an OLE date, and the .5 adds half a day, giving noon.
				Assert.Equal(new DateTime(2000, 1, 1, 12, 0, 0), task.StartDate);
				XmlElement written = Write(task);
				Assert.Equal("36526.5", written.GetAttribute("STARTDATE"));
				Assert.Equal("1.5", written.GetAttribute("TIMESPENT"));
				Assert.Equal("2.5", written.GetAttribute("TIMEESTIMATE"));
			}
			finally
			{
				// The culture is restored in a finally block so a failing assertion cannot leave
				// later tests on the thread running under de-DE.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ValuesLeftUnsetAreNotWrittenOrWrittenAsNone()
		{
			CTask task = new CTask();
			task.Title = "t";
			task.DueDate = new DateTime(2000, 1, 1);
			XmlElement written = Write(task);
			// Only the due date was set. The unset dates are left out entirely, while the time
			// spent is still written, as "0".
			Assert.Equal("36526", written.GetAttribute("DUEDATE"));
			Assert.False(written.HasAttribute("STARTDATE"));
			Assert.False(written.HasAttribute("DONEDATE"));
			Assert.False(written.HasAttribute("CREATIONDATE"));
			Assert.Equal("0", written.GetAttribute("TIMESPENT"));
		}

		[Fact]
		public void DatesConvertBothWays()
		{
			Assert.Equal(36526, CommonFunctions.DateTimeToOleDate(new DateTime(2000, 1, 1)));
			Assert.Equal(new DateTime(2000, 1, 1, 12, 0, 0), CommonFunctions.OleDateToDateTime(36526.5));
			// In OLE dates, the whole part of a negative value counts days back from 30 December
			// 1899, and the fraction counts forward. So -1.25 is 29 December 1899 at 06:00.
			Assert.Equal(new DateTime(1899, 12, 29, 6, 0, 0), CommonFunctions.OleDateToDateTime(-1.25));
			Assert.Equal(-1.25, CommonFunctions.DateTimeToOleDate(new DateTime(1899, 12, 29, 6, 0, 0)));
			// A Julian day begins at noon, so midnight on 1 January 2000 falls at 2451544.5. The
			// next line round-trips the leap day 29 February 2000.
			Assert.Equal("2451544.5", CommonFunctions.GregorianToJulian(new DateTime(2000, 1, 1)));
			Assert.Equal(new DateTime(2000, 2, 29), CommonFunctions.JulianToGregorian(double.Parse(CommonFunctions.GregorianToJulian(new DateTime(2000, 2, 29)))));
		}
	}
}
