/*
 * Declares the delegate types that give the controls in this namespace their event handler
 * signatures; nothing here raises or stores them.
 */
namespace FENLEVEL.VC.Controls {
    #region Using Directives

    using System; using System.Collections.Generic; 
    using System.ComponentModel; using System.Data;
    using System.Drawing; using System.Text; 
    using System.Windows.Forms;
   
    #endregion

    #region delegates

    public delegate void TvcNeedDataEvent(object sender, string startFrom, 
                                                int direction, int insertAt);

    public delegate object TvcDraggingEvent(object sender, TvcTreeNode node, bool canDrag);

    public delegate void TvcItemNotifyEvent(object sender, int index);

    public delegate void TvcBeforeDrawEvent(object sender, int index, Rectangle rect);

    /// <summary>
    /// Besides returning an object, a handler can pass an outcome back through the ref result
    /// parameter.
    /// </summary>
    public delegate object CustomSort(object sender, int index1, int index2, ref int result);
    #endregion

}
