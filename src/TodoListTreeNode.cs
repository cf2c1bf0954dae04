/*
 * Tree node that carries a CTask plus a task id and a parent id, both -1 until assigned. It turns
 * a check-box state into the task's completion.
 */
using System;
using System.Windows.Forms;

namespace uk.org.elrara.todolistppc
{
	/// <summary>
	/// Summary description for TreeView.
	/// </summary>
	public class TodoListTreeNode : TreeNode
	{
		public CTask Task
		{
			get {return m_Task;}
			set {m_Task=value; }
		}

		public int TaskId
		{
			get {return m_iTaskId;}
			set {m_iTaskId=value;}
		}

		public int ParentTaskId
		{
			get {return m_iParentTaskId;}
			set {m_iParentTaskId=value;}
		}


		private int m_iTaskId = -1;
		private int m_iParentTaskId = -1;
		private uk.org.elrara.todolistppc.CTask m_Task = null;

		public TodoListTreeNode(string psString) : base(psString)
		{
		}

		public void Clicked(Boolean pbChecked)
		{
			// Task must be assigned before this is called. Checking the box sets the task to 100
			// percent, and unchecking sets it to 0.
			Task.Complete = pbChecked;
			
			if (Task.Complete)
			{
				Task.PercentComplete =100;
			}
			else
			{
				Task.PercentComplete = 0;
			}
		}
	}
}
