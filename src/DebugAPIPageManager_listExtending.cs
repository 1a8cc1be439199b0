/*
 * Debug page that extends a list several times in a row through a given API call. Open checks the
 * limit, fills the shared dialog settings and switches to the Debug_ListExtending mode. Start then
 * runs ExecuteExtend as a coroutine, which first sends ModItem for item 2 with the current jewel
 * count plus the number of extensions. It then calls the API once per extension and waits for each
 * reply. Every outcome ends in a confirm dialog that returns to the list-select page.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase {

    [Serializable]
    public class DataPageListExtending : CommonDialogSetting
    {
        /// <summary>
        /// Extensions still to perform. Each OK reply lowers it by one.
        /// </summary>
        [HideInInspector]
        public uint extendCount;
        /// <summary>
        /// API call for one extension. It is handed a callback that receives the server reply.
        /// </summary>
        [HideInInspector]
        public Action<Action<Net.CommonData>> apiMethod;
        [HideInInspector]
        public string listKindText = string.Empty;
    }

    public class PageListExtending : PageBase
    {
        public PageListExtending(ManagerPageBase mpb, Transform root)
            : base(mpb, root) { }

        public DataPageListExtending dataListExtending { get { return dapm.dataPageListExtending; } }

        public override void Start()
        {
            base.Start();
            mpb.StartCoroutine(ExecuteExtend());
        }

        public override void End()
        {
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_ListExtending == transitMode;
        }
    
        public void Open(string kindText, uint extendLimit, System.Action<System.Action<Net.CommonData>> callApiMethod)
        {
            // A limit of 0 shows a cannot-extend dialog and goes back to the select page without
            // opening this one.
            if(extendLimit < 1){
                dapm.OpenConfirmDialog(string.Empty,kindText + "は\nこれ以上拡張できません",()=>{
                    dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect, false, false);
                });
                return;
            }
            // The window is created once and reused on later openings.
            if (dataListExtending.window == null)
            {
                dataListExtending.CreateWindow(dapm.rootPageListExtending, new System.Action(dapm.OnClickExtendList) , null, null);
            }
            dataListExtending.SetState(string.Empty, kindText+"を拡張しています\nしばらくお待ちください");
            dataListExtending.UpdateUI();
            // Integer division: a limit of 12 gives 2 extensions, and any limit from 1 to 4 gives
            // 0, in which case the coroutine only shows the success message.
            dataListExtending.extendCount = extendLimit / 5;
            dataListExtending.listKindText = kindText;
            dataListExtending.apiMethod = callApiMethod;
            mpb.TransitPage(TransitMode.Debug_ListExtending);
        }

        IEnumerator ExecuteExtend()
        {
            bool canConnect = false;
            bool connectFailed = false;
            // With 100 jewels and 2 extensions, ModItem is sent for item 2 with 102.
            var count = dapm.ed.getPlayerJewel + dataListExtending.extendCount;
            dapm.nm.ModItem(2, count, (res) =>
            {

                var sc = (StatusCode)res.status_code;
                switch (sc)
                {
                case StatusCode.OK:
                break;
                default:
                    connectFailed = true;
                    break;
                }
                canConnect = true;
            });

            // Only two frames are waited here. If the reply comes later, the loop below keeps
            // waiting through canConnect, and a late failure ends it through connectFailed.
            yield return null;
            if (!canConnect){
            yield return null;
            }
            if (connectFailed)
            {
                dapm.OpenConfirmDialog(string.Empty, "忍石の所持数更新に失敗しました",()=>{
                    dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect, false, false);
                    
                });
                yield break;
            }
            while (dataListExtending.extendCount > 0)
            {
                if (connectFailed)
                    break;
                // canConnect doubles as the ready flag: it is false while a call is pending and
                // set again by each reply, so calls never overlap.
                if (canConnect)
                {
                    canConnect = false;
                    dataListExtending.apiMethod((res) =>
                    {
                        switch ((StatusCode)res.status_code)
                        {
                            case StatusCode.OK:
                                dataListExtending.extendCount--;
                                break;
                            default:
                                connectFailed = true;
                                break;
                        }
                        canConnect = true;
                    });
                    // At least one second passes between calls, even when the reply comes sooner.
                    yield return new WaitForSeconds(1f);
                }
                else
                {
                    yield return null;
                }
            }
            // A failure stops the loop early and reports failure. Otherwise every extension
            // returned OK.
            var endMessage = (!connectFailed)?dataListExtending.listKindText + "を拡張しました":dataListExtending.listKindText + "の拡張に失敗しました";
            dapm.OpenConfirmDialog(string.Empty, endMessage,()=>{
                dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect, false, false);
            });

            yield break;
        }

    }

}
