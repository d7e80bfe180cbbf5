/*
 * Serves as the base form for the client: it declares four parameterless delegate types and sets a
 * default auto-scale base size and a 292 by 266 client area. Derived forms such as the splash may
 * replace that size.
 */
using System.Windows.Forms;


namespace Daltalor.Client
{
    /// <summary>
    /// Summary description for BaseForm.
    /// </summary>
    public class BaseForm : System.Windows.Forms.Form
    {
        #region public delegates
        #region RefreshContentDelegate
        /// <summary>
        /// All four delegates take no arguments and return nothing, so any parameterless void
        /// method fits each of them.
        /// </summary>
        public delegate void RefreshContentDelegate();
        #endregion
        #region ShowContentDelegate
        public delegate void ShowContentDelegate();
        #endregion
        #region EventAddDelegate
        public delegate void EventAddDelegate();
        #endregion
        #region BindComboDataDelegate
        public delegate void BindComboDataDelegate();
        #endregion
        #endregion

        #region start construction

        public BaseForm()
        {
            // 
            // BaseForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
        }

        #endregion
    }
}
