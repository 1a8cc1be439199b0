/*
 * Holds the experience input field and a page that opens it. Open switches to the
 * Debug_AddExpInput mode, which isOnTransitMode matches, and InputedAddExp reads the entered label
 * text as a uint.
 */
using UnityEngine;
using System;

public partial class DebugAPIPageManager : ManagerPageBase {

	[Serializable]
	public class DataPageAddExpInputWindow
	{
        public UIInput addExpInput;   // 経験値入力用

        public string getInputAddExp
        {
            get { return (addExpInput != null) ? addExpInput.label.text : null; }
        }
    }

    [Serializable]
	public class PageAddExpInputWindow : PageBase
	{
		public PageAddExpInputWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root) { }
        public DataPageAddExpInputWindow pageAddExpInputWindow { get { return (mpb as DebugAPIPageManager).dataPageAddExpInputWindow; } }
        /// <summary>
        /// uint.Parse throws when the text is null (no input field), not numeric, or above
        /// uint.MaxValue, so callers get an exception rather than zero.
        /// </summary>
        public uint InputedAddExp { get { return uint.Parse(pageAddExpInputWindow.getInputAddExp); } }
        public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
		}

		public override void Update()
		{
			base.Update ();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_AddExpInput == transitMode;
		}
        
        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_AddExpInput);
        }

    }
}
