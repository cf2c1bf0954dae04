/*
 * Holds one to-do task and moves it to and from a TASK XML element. readFromXml takes each known
 * attribute off a node and routes it through the public properties, so the same range checks and
 * linked updates apply as when code sets them directly. writeToXml opens a TASK element, writes
 * the attributes back and stamps LASTMOD with the current time. It leaves the element open so the
 * caller can write nested child tasks before calling endWriteToXml. Each date keeps a DateTime
 * plus a string whose non-null value records that the date was set, and that decides whether the
 * date is written.
 */
using System;
using System.Globalization;
using System.Xml;

namespace uk.org.elrara.todolistppc
	{
	/// <summary>
	/// Summary description for CTask.
	/// </summary>
	public class CTask
	{
		#region Members
		/// <summary>
		/// DateTime fields start at DateTime.MinValue. Whether a date was ever given is tracked by
		/// the matching string field further down, not by this value.
		/// </summary>
		private DateTime m_dtCompletedDate;
		private DateTime m_dtCreationDate;
		private DateTime m_dtStartDate;
		private DateTime m_dtDueDate;
		private DateTime m_dtDoneDate;
		private long m_iColour = 0;
		private short m_iParentTaskId = 0;
		/// <summary>
		/// Kept in step with m_bComplete by the Complete and PercentComplete setters: completion
		/// holds exactly when this is 100, as long as both are changed through those properties.
		/// </summary>
		private short m_iPercentComplete = 0;
		/// <summary>
		/// These defaults are what writeToXml emits when the file supplied no value. PRIORITY and
		/// TIMESPENT are always written, so a task read without them is saved with 5 and 0.
		/// </summary>
		private short m_iPriority = 5;
		private Int64 m_iPriorityColour = 5;
		private short m_iPosition = 0;
		private short m_iRisk = 5;
		private short m_iTaskId = 0;
		private short m_iTimeEstimate = 5;
		private Decimal m_dTimeSpent = 0;
		private float m_sngHoursEst = 0;
		private string m_strAllocatedBy = null;
		private string m_strAllocatedTo = null;
		private string m_strAllocatedTo1 = null;
		private string m_strCategory = null;
		private string m_strCommentsType = null;
		private string m_strCost = null;
		private string m_strCreatedBy = null;
		private string m_strDependancy = null; //Delimited list
		private string m_strExternalId = null;
		private string m_strFileLink = null;
		private string m_strFlag = null;
		private string m_strFileRefPath = null;
		private string m_strNotes = null;
		private string m_strPriorityWebColour = null;
		private string m_strRTFComments = null;
		private string m_strStatus = null;
		private string m_strTextColour = null;
		private string m_strTextWebColour = null;
		private string m_strTimeESpentUnits = null;
		private string m_strTimeEstUnits = null;
		private string m_strTitle = null;
		private string m_strVersion = null;
		private string m_strWebColour = null;

		private bool m_bComplete = false;
		/// <summary>
		/// Null until the matching date setter runs. writeToXml only tests it for null to decide
		/// whether to write that date's attributes. The text itself is the MM/dd/yyyy form produced
		/// by FormatDateString.
		/// </summary>
		private string m_strCompletedDate = null;
		private string m_strCreationDate = null;
		private string m_strStartDate = null;
		private string m_strDueDate = null;
		private string m_strDoneDate = null;

		private string m_sTimeSpentUnits = "H";
		private string m_sTimeEstUnits = "H";

		#endregion
		public CTask() {}

		#region Properties
		public string AllocatedBy
		{
			get {return m_strAllocatedBy;}
			set {m_strAllocatedBy = value;}
		}
		public string AllocatedTo
		{
			get {return m_strAllocatedTo;}
			set {m_strAllocatedTo = value; }
		}
		public string AllocatedTo1
		{
			get {return m_strAllocatedTo1;}
			set {m_strAllocatedTo1 = value; }
		}
		public string Category
		{
			get {return m_strCategory;}
			set {m_strCategory = value; }
		}
		public long Colour
		{
			get{return m_iColour;}
			set{m_iColour = value;}
		}
		public string CommentsType
		{
			get{return m_strCommentsType;}
			set{m_strCommentsType = value; }
		}
		/// <summary>
		/// Setting this forces PercentComplete to 100 or 0. Clearing a task that stood at 60
		/// percent therefore drops it to 0, not back to 60.
		/// </summary>
		public bool Complete
		{
			get {return m_bComplete;}
			set 
			{ 
				m_bComplete = value;
				if (value)
				{
					m_iPercentComplete = 100;
				}
				else
				{
					m_iPercentComplete = 0;
				}
			}
		}
		public string CreatedBy
		{
			get{return m_strCreatedBy;}
			set {m_strCreatedBy = value; }
		}
		public DateTime CreationDate
		{
			get{return m_dtCreationDate;}
			set 
			{ 
				m_dtCreationDate = value; 
				// Besides storing the date, this marks it as set, so writeToXml will emit
				// CREATIONDATE and CREATIONDATESTRING.
				m_strCreationDate = FormatDateString(value.ToString("yyyy-MM-dd")); 
			}
		}
		public DateTime DoneDate
		{
			get{return m_dtDoneDate;}
			set {
				m_dtDoneDate = value; 
				// Marks the done date as set, so writeToXml will emit DONEDATE and DONEDATESTRING.
				m_strDoneDate = FormatDateString(value.ToString("yyyy-MM-dd")); 
			}
		}
		public string DoneDateStr
		{
			// Formats the stored DateTime directly, so a done date that was never set comes out as
			// DateTime.MinValue in yyyy-MM-dd form.
			get{return m_dtDoneDate.ToString("yyyy-MM-dd");}
		}

		public DateTime DueDate
		{
			get{return m_dtDueDate;}
			set {
				m_dtDueDate = value; 
				// Marks the due date as set, so writeToXml will emit DUEDATE and DUEDATESTRING.
				m_strDueDate =FormatDateString(value.ToString("yyyy-MM-dd")); 
			}
		}
		public string DueDateStr
		{
			get{return m_dtDueDate.ToString("yyyy-MM-dd");}
		}
		
		public string FileRefPath
		{
			get{return m_strFileRefPath;}
			set{m_strFileRefPath = value;}
		}
		public float HoursEst
		{
			get{return m_sngHoursEst;}
			set {m_sngHoursEst = value; }
		}
		public string CommentsStr
		{
			get{return m_strNotes;}
			set{m_strNotes = value; }
		}
		public short ParentTaskId
		{
			get{return m_iParentTaskId;}
			// Values outside 0 to 16384 are dropped without any error, and the previous id stays.
			set{ if (!(value < 0 || value > 16384)) { m_iParentTaskId = value; } }
		}
		public short PercentComplete
		{
			get{return m_iPercentComplete;}
			set
			{
				// Out-of-range values such as 101 or -1 are ignored, leaving both the percentage
				// and completion unchanged. Any accepted value other than 100 clears completion,
				// so setting 99 makes Complete false.
				if (!(value < 0 || value > 100))
				{
					m_iPercentComplete = value;
					if (value == 100)
						m_bComplete = true;
					else
						m_bComplete = false;
				}
			}
		}
		public short Position
		{
			get{return m_iPosition;}
			// Values outside 0 to 100 are ignored and the previous position stays.
			set{ if (!(value < 0 || value > 100)) { m_iPosition = value; } }
		}
		
		public short Priority
		{
			get{return m_iPriority;}
			// Values outside 0 to 10 are ignored, so a task keeps its earlier priority, or the
			// default of 5.
			set{ if (!(value < 0 || value > 10)) { m_iPriority = value; } }
		}
		public Int64 PriorityColour
		{
			get{return m_iPriorityColour;}
			set{m_iPriorityColour=value;}
		}
		public string PriorityWebColour
		{
			get{return m_strPriorityWebColour;}
			set{m_strPriorityWebColour = value;}
		}

		
		public short Risk
		{
			get{return m_iRisk;}
			// No range is enforced here, unlike Priority. writeToXml drops RISK when the value is
			// 0 or below.
			set{m_iRisk=value;}
		}
		public string RtfComments
		{
			get{return m_strRTFComments;}
			set{m_strRTFComments = value;}
		}

		public DateTime StartDate
		{
			get{return m_dtStartDate;}
			set {
				m_dtStartDate = value; 
				// Marks the start date as set, so writeToXml will emit STARTDATE and
				// STARTDATESTRING.
				m_strStartDate = FormatDateString(value.ToString("yyyy-MM-dd")); 
			}
		}
		public string StartDateStr
		{
			get{return m_dtStartDate.ToString("yyyy-MM-dd");}
		}
		
		public string Status
		{
			get {return m_strStatus;}
			set{m_strStatus = value;}
		}

		public short TaskId
		{
			get{return m_iTaskId;}
			set{ if (!(value < 0 || value > 16384))  { m_iTaskId = value; } }
		}
		public string TextColour
		{
			get{return m_strTextColour;}
			set{m_strTextColour = value; }
		}
		public string TextWebColour
		{
			get{return m_strTextWebColour;}
			set{m_strTextWebColour = value;}
		}
		
		public string TimeEstUnits
		{
			get{return m_strTimeEstUnits;}
			set{m_strTimeEstUnits=value; }
		}
		public string TimeESpentUnits
		{
			get{return m_strTimeESpentUnits;}
			set{m_strTimeESpentUnits = value;}
		}
		public Decimal TimeSpent
		{
			get{return m_dTimeSpent;}
			set { m_dTimeSpent = value; }
		}
		public string Title
		{
			get {return m_strTitle;}
			set {m_strTitle = value; }
		}
		public string VersionStr
		{
			get{return m_strVersion;}
			set{m_strVersion=value; }
		}
		
		public string WebColour
		{
			get{return m_strWebColour;}
			set{m_strWebColour=value;}
		}
		#endregion

		/// <summary>
		/// Parses a yyyy-MM-dd string and renders it as MM/dd/yyyy. If parsing throws, the input
		/// comes back unchanged, so for non-null input the result is never null and the date still
		/// counts as set.
		/// </summary>
		private string FormatDateString(string strDate)
		{
			try
			{
				return(Convert.ToDateTime(strDate).ToString("MM/dd/yyyy"));
			}
			catch
			{
				return(strDate);
			}
		}

		/// <summary>
		/// An attribute is applied only when it is present and non-empty, so a missing one leaves
		/// the field's current value, including the defaults above. All attributes are handled in
		/// the fixed order below inside one try block. The first conversion that throws, for
		/// example a COLOR of abc or an ID of 40000 that overflows Int16, ends reading and skips
		/// every later attribute, leaving a partly filled task. The exception is only written to
		/// the console, so the caller is not told.
		/// </summary>
		public void readFromXml(XmlNode xndTask)
		{
			try
			{

				if (xndTask.Attributes.GetNamedItem("ALLOCATEDBY") != null)
				{
					if (xndTask.Attributes.GetNamedItem("ALLOCATEDBY").InnerText.Length >0)
					{
						AllocatedBy = xndTask.Attributes.GetNamedItem("ALLOCATEDBY").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("CATEGORY") != null)
				{
					if (xndTask.Attributes.GetNamedItem("CATEGORY").InnerText.Length >0)
					{
						Category = xndTask.Attributes.GetNamedItem("CATEGORY").InnerText;
					}
				}

				if (xndTask.Attributes.GetNamedItem("COLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("COLOR").InnerText.Length >0)
					{
						Colour = Convert.ToInt64(xndTask.Attributes.GetNamedItem("COLOR").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("COMMENTS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("COMMENTS").InnerText.Length >0)
					{
						CommentsStr = xndTask.Attributes.GetNamedItem("COMMENTS").InnerText;
					}
				}
		
				if (xndTask.Attributes.GetNamedItem("COMMENTSTYPE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("COMMENTSTYPE").InnerText.Length >0)
					{
						CommentsType = xndTask.Attributes.GetNamedItem("COMMENTSTYPE").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("CREATEDBY") != null)
				{
					if (xndTask.Attributes.GetNamedItem("CREATEDBY").InnerText.Length >0)
					{
						CreatedBy = xndTask.Attributes.GetNamedItem("CREATEDBY").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("CREATIONDATE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("CREATIONDATE").InnerText.Length >0)
					{
						// The number is parsed with the invariant culture, so a decimal point
						// reads the same on any device locale. It is then handed to
						// CommonFunctions.OleDateToDateTime, and the setter marks the date as set.
						CreationDate = CommonFunctions.OleDateToDateTime(Convert.ToDouble(xndTask.Attributes.GetNamedItem("CREATIONDATE").InnerText, CultureInfo.InvariantCulture));
					}
				}
				if (xndTask.Attributes.GetNamedItem("CUSTOMCOMMENTS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("CUSTOMCOMMENTS").InnerText.Length >0)
					{
						RtfComments = xndTask.Attributes.GetNamedItem("CUSTOMCOMMENTS").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("DUEDATE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("DUEDATE").InnerText.Length >0)
					{
						DueDate = CommonFunctions.OleDateToDateTime(Convert.ToDouble(xndTask.Attributes.GetNamedItem("DUEDATE").InnerText, CultureInfo.InvariantCulture));
					}
				}
				if (xndTask.Attributes.GetNamedItem("DONEDATE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("DONEDATE").InnerText.Length >0)
					{
						DoneDate = CommonFunctions.OleDateToDateTime(Convert.ToDouble(xndTask.Attributes.GetNamedItem("DONEDATE").InnerText, CultureInfo.InvariantCulture));
					}
				}
				if (xndTask.Attributes.GetNamedItem("FILEREFPATH") != null)
				{
					if (xndTask.Attributes.GetNamedItem("FILEREFPATH").InnerText.Length >0)
					{
						FileRefPath = xndTask.Attributes.GetNamedItem("FILEREFPATH").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("ID") != null)
				{
					if (xndTask.Attributes.GetNamedItem("ID").InnerText.Length >0)
					{
						// This goes through TaskId, so a parsed value such as 20000 is silently
						// ignored because it is above 16384. A value above 32767 throws instead
						// and ends reading.
						TaskId = Convert.ToInt16(xndTask.Attributes.GetNamedItem("ID").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("LASTMOD") != null)
				{
					if (xndTask.Attributes.GetNamedItem("LASTMOD").InnerText.Length >0)
					{
					}
				}
				// TITLE is the one attribute assigned even when empty, so a present but blank
				// title replaces any earlier title with an empty string.
				if (xndTask.Attributes.GetNamedItem("TITLE") != null)
				{
					Title = xndTask.Attributes.GetNamedItem("TITLE").InnerText;
				}
				if (xndTask.Attributes.GetNamedItem("PERCENTDONE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PERCENTDONE").InnerText.Length >0)
					{
						// Assigned through PercentComplete, so a value of 100 also marks the task
						// complete, and a value such as 150 is ignored.
						PercentComplete = Convert.ToInt16(xndTask.Attributes.GetNamedItem("PERCENTDONE").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("PERSON") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PERSON").InnerText.Length >0)
					{
						AllocatedTo = xndTask.Attributes.GetNamedItem("PERSON").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("PERSON1") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PERSON1").InnerText.Length >0)
					{
						AllocatedTo1 = xndTask.Attributes.GetNamedItem("PERSON1").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("POS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("POS").InnerText.Length >0)
					{
						Position = Convert.ToInt16(xndTask.Attributes.GetNamedItem("POS").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("PRIORITY") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PRIORITY").InnerText.Length >0)
					{
						// A priority outside 0 to 10, for example 12, is ignored by the setter,
						// and the task keeps 5.
						Priority = Convert.ToInt16(xndTask.Attributes.GetNamedItem("PRIORITY").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("PRIORITYCOLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PRIORITYCOLOR").InnerText.Length >0)
					{
						PriorityColour = Convert.ToInt64(xndTask.Attributes.GetNamedItem("PRIORITYCOLOR").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("PRIORITYWEBCOLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("PRIORITYWEBCOLOR").InnerText.Length >0)
					{
						PriorityWebColour = xndTask.Attributes.GetNamedItem("PRIORITYWEBCOLOR").InnerText;
					}
				}

				if (xndTask.Attributes.GetNamedItem("RISK") != null)
				{
					if (xndTask.Attributes.GetNamedItem("RISK").InnerText.Length >0)
					{
						Risk = Convert.ToInt16(xndTask.Attributes.GetNamedItem("RISK").InnerText);
					}
				}
				if (xndTask.Attributes.GetNamedItem("STARTDATE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("STARTDATE").InnerText.Length >0)
					{
						StartDate = CommonFunctions.OleDateToDateTime(Convert.ToDouble(xndTask.Attributes.GetNamedItem("STARTDATE").InnerText, CultureInfo.InvariantCulture));
					}
				}
				if (xndTask.Attributes.GetNamedItem("STATUS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("STATUS").InnerText.Length >0)
					{
						Status = xndTask.Attributes.GetNamedItem("STATUS").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("TEXTCOLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TEXTCOLOR").InnerText.Length >0)
					{
						TextColour = xndTask.Attributes.GetNamedItem("TEXTCOLOR").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("TEXTWEBCOLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TEXTWEBCOLOR").InnerText.Length >0)
					{
						TextWebColour = xndTask.Attributes.GetNamedItem("TEXTWEBCOLOR").InnerText;
					}
				}

				if (xndTask.Attributes.GetNamedItem("TIMEESTIMATE") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TIMEESTIMATE").InnerText.Length >0)
					{
						// TIMEESTIMATE fills HoursEst, a float parsed with the invariant culture.
						HoursEst = Convert.ToSingle(xndTask.Attributes.GetNamedItem("TIMEESTIMATE").InnerText, CultureInfo.InvariantCulture);
					}
				}
				if (xndTask.Attributes.GetNamedItem("TIMEESPENTUNITS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TIMEESPENTUNITS").InnerText.Length >0)
					{
						TimeESpentUnits = xndTask.Attributes.GetNamedItem("TIMEESPENTUNITS").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("TIMEESTUNITS") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TIMEESTUNITS").InnerText.Length >0)
					{
						TimeEstUnits = xndTask.Attributes.GetNamedItem("TIMEESTUNITS").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("TIMESPENT") != null)
				{
					if (xndTask.Attributes.GetNamedItem("TIMESPENT").InnerText.Length >0)
					{
						// Parsed as a decimal with the invariant culture, so a value like 1.5
						// reads the same whatever the device locale.
						TimeSpent = Convert.ToDecimal(xndTask.Attributes.GetNamedItem("TIMESPENT").InnerText, CultureInfo.InvariantCulture);
					}
				}
				if (xndTask.Attributes.GetNamedItem("VERSION") != null)
				{
					if (xndTask.Attributes.GetNamedItem("VERSION").InnerText.Length >0)
					{
						VersionStr = xndTask.Attributes.GetNamedItem("VERSION").InnerText;
					}
				}
				if (xndTask.Attributes.GetNamedItem("WEBCOLOR") != null)
				{
					if (xndTask.Attributes.GetNamedItem("WEBCOLOR").InnerText.Length >0)
					{
						WebColour = xndTask.Attributes.GetNamedItem("WEBCOLOR").InnerText;
					}
				}

			}
			catch (Exception e)
			{
				Console.WriteLine("Exception reading todolist [" + e.Message + "]");
			}

			// This runs after the try/catch, so it still applies when reading stopped early after
			// PERCENTDONE had been read.
			if (PercentComplete == 100)
			{
				Complete = true;
			}

		}

		/// <summary>
		/// Starts a TASK element and writes its attributes but does not close it. The caller must
		/// call endWriteToXml afterwards, and may write child TASK elements in between. Every
		/// attribute has to be written here, before any child content, because XmlTextWriter cannot
		/// add attributes once content follows.
		/// </summary>
		public void writeToXml(XmlTextWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("TASK");
			xmlWriter.WriteAttributeString("","ID","", TaskId.ToString());
			
			DateTime dtNow = System.DateTime.Now;
			// LASTMOD records the time of saving, not of the last edit. It is written twice: as a
			// yyyy-MM-dd string, and as a number from CommonFunctions.DateTimeToOleDate formatted
			// with the invariant culture.
			xmlWriter.WriteAttributeString("","LASTMODSTRING","", dtNow.ToString("yyyy-MM-dd"));
			xmlWriter.WriteAttributeString("","LASTMOD","", CommonFunctions.DateTimeToOleDate(dtNow).ToString(CultureInfo.InvariantCulture));

			if (AllocatedBy != "" )
			{
				xmlWriter.WriteAttributeString("","ALLOCATEDBY","", AllocatedBy);
			}
			// PERSON is written only when AllocatedTo holds text, and PERSON1 below follows the
			// same rule.
			if (AllocatedTo != null && AllocatedTo != ""  ) { if (AllocatedTo.Length > 0)
							 { xmlWriter.WriteAttributeString("","PERSON","", AllocatedTo); } }

			if (AllocatedTo1 != null && AllocatedTo1 != "" ) { if (AllocatedTo1.Length > 0)
							 { xmlWriter.WriteAttributeString("","PERSON1","", AllocatedTo1); } }

			if (Category != null)
				xmlWriter.WriteAttributeString("","CATEGORY","", Category);

			// COLOR is written for every task, as are PRIORITYCOLOR further down, so its default
			// of 5 appears even when the file never had one.
			xmlWriter.WriteAttributeString("","COLOR","", Colour.ToString());

			if (CommentsStr != null)
				xmlWriter.WriteAttributeString("","COMMENTS","", CommentsStr);

			if (CommentsType != null)
				xmlWriter.WriteAttributeString("","COMMENTSTYPE","", CommentsType);

			if (CreatedBy != null)
				xmlWriter.WriteAttributeString("","CREATEDBY","", CreatedBy);

			// This tests the string field rather than the DateTime, so a date that was never set
			// or read is left out entirely instead of being written as DateTime.MinValue.
			if (m_strCreationDate != null)
			{
				xmlWriter.WriteAttributeString("","CREATIONDATESTRING","", CreationDate.ToString("yyyy-MM-dd"));
				xmlWriter.WriteAttributeString("","CREATIONDATE","", CommonFunctions.DateTimeToOleDate(CreationDate).ToString(CultureInfo.InvariantCulture));
			}
			if (m_strDueDate != null)
			{
				xmlWriter.WriteAttributeString("","DUEDATESTRING","", DueDate.ToString("yyyy-MM-dd"));
				xmlWriter.WriteAttributeString("","DUEDATE","", CommonFunctions.DateTimeToOleDate(DueDate).ToString(CultureInfo.InvariantCulture));
			}
			if (m_strDoneDate != null)
			{
				xmlWriter.WriteAttributeString("","DONEDATESTRING","", DoneDate.ToString("yyyy-MM-dd"));
				xmlWriter.WriteAttributeString("","DONEDATE","", CommonFunctions.DateTimeToOleDate(DoneDate).ToString(CultureInfo.InvariantCulture));
			}

			// PercentComplete only ever holds 0 to 100, so PERCENTDONE is written for every task.
			if (PercentComplete > -1)
				xmlWriter.WriteAttributeString("","PERCENTDONE","", PercentComplete.ToString());

			// A position of 0, the default, is left out.
			if (Position > 0)
				xmlWriter.WriteAttributeString("","POS","", Position.ToString());

			xmlWriter.WriteAttributeString("","PRIORITY","", Priority.ToString());
			xmlWriter.WriteAttributeString("","PRIORITYCOLOR","", PriorityColour.ToString());

			if (PriorityWebColour != null)
				xmlWriter.WriteAttributeString("","PRIORITYWEBCOLOR","", PriorityWebColour);

			// With the default risk of 5, RISK is written. A risk set to 0 or below is left out.
			if (Risk > 0)
				xmlWriter.WriteAttributeString("","RISK","", Risk.ToString());

			if (m_strStartDate != null)
			{
				xmlWriter.WriteAttributeString("","STARTDATESTRING","", StartDate.ToString("yyyy-MM-dd"));
				xmlWriter.WriteAttributeString("","STARTDATE","", CommonFunctions.DateTimeToOleDate(StartDate).ToString(CultureInfo.InvariantCulture)); 
			}
			if (Status != null)
			{
				xmlWriter.WriteAttributeString("","STATUS","", Status);
			}
			else
			{
				xmlWriter.WriteAttributeString("","STATUS","", "todo");
			}
			if (TextColour != "")
				xmlWriter.WriteAttributeString("","TEXTCOLOR","", TextColour);
			
			if (TextWebColour != "")
				xmlWriter.WriteAttributeString("","TEXTWEBCOLOR","", TextWebColour);

			// HoursEst starts at 0, so TIMEESTIMATE is written unless a negative estimate was set.
			if (HoursEst > -1)
				xmlWriter.WriteAttributeString("","TIMEESTIMATE","", HoursEst.ToString(CultureInfo.InvariantCulture));

			if (TimeESpentUnits != null)
				xmlWriter.WriteAttributeString("","TIMEESPENTUNITS","", TimeESpentUnits);

			if (TimeEstUnits != "")
				xmlWriter.WriteAttributeString("","TIMEESTUNITS","", TimeEstUnits);

			xmlWriter.WriteAttributeString("","TIMESPENT","", TimeSpent.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteAttributeString("","TITLE","", Title);

			if (VersionStr != "")
				xmlWriter.WriteAttributeString("","VERSION","", VersionStr);

			if (WebColour != "")
				xmlWriter.WriteAttributeString("","WEBCOLOR","", WebColour);
		}

		/// <summary>
		/// Closes the TASK element opened by writeToXml. Each writeToXml call needs exactly one
		/// matching call here, children included, or the nesting in the file shifts.
		/// </summary>
		public void endWriteToXml(XmlTextWriter xmlWriter)
		{
			xmlWriter.WriteEndElement();
		}

	}
}
