using System.Collections.Generic;
using System.Windows.Forms;
using OLBUICustomControlLibrary;

namespace PelsaLin
{
    /// <summary>
    /// The tab order of one right-hand pane state: the controls in order, each with whether it takes focus in that
    /// state. Tab and Shift+Tab walk it in a circle from the current control, skipping controls that do not take focus.
    /// </summary>
    public class ListOfControls : IListOfControls
    {
        private readonly List<Control> m_Controls = new List<Control>();
        private readonly List<bool> m_TabStops = new List<bool>();
        private Control m_FirstControl;
        private Control m_CurrentControl;

        public void Add(Control ctrl, bool bTabStop)
        {
            m_Controls.Add(ctrl);
            m_TabStops.Add(bTabStop);
        }

        public void Add(Control ctrl)
        {
            Add(ctrl, true);
        }

        public Control GetNext(Control activeControl)
        {
            return Step(activeControl, 1);
        }

        public Control GetPrevious(Control activeControl)
        {
            return Step(activeControl, -1);
        }

        /// <summary>The control a pane sets to be focused first, else the first one that takes focus.</summary>
        public Control GetFirstControl()
        {
            if (m_FirstControl != null)
                return m_FirstControl;
            int i = m_TabStops.IndexOf(true);
            return i < 0 ? null : m_Controls[i];
        }

        public void SetFirstControl(Control ctrl)
        {
            m_FirstControl = ctrl;
        }

        public void SetCurrentControl(Control ctrl)
        {
            m_CurrentControl = ctrl;
        }

        private Control Step(Control activeControl, int nDirection)
        {
            int nCount = m_Controls.Count;
            if (nCount == 0)
                return activeControl;
            int nIndex = m_Controls.IndexOf(activeControl);
            if (nIndex < 0)
                nIndex = m_Controls.IndexOf(m_CurrentControl);
            if (nIndex < 0)
                nIndex = nDirection > 0 ? nCount - 1 : 0;
            for (int i = 1; i <= nCount; i++)
            {
                int nNext = ((nIndex + nDirection * i) % nCount + nCount) % nCount;
                if (m_TabStops[nNext])
                {
                    m_CurrentControl = m_Controls[nNext];
                    return m_CurrentControl;
                }
            }
            return activeControl;
        }
    }
}
