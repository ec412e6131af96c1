/*
 * Keeps a pool of three mini player panels for online co-op: the template panel itself plus two
 * clones made on first use. Each player is given the first inactive panel, and Reset hides every
 * panel and the canvas.
 */
using UnityEngine;

namespace Tallowmere2 {
    public class OnlineHudCanvas : TallowBehaviour {
        [Header("OnlineHudCanvas")]
        public HUD_MiniPlayerPanel miniPlayerPanelPrefab;

        [Header("Assigned @ Runtime")]
        public HUD_MiniPlayerPanel[] miniPlayerPanels;

        public void Reset() {
            miniPlayerPanelPrefab.SetInactiveIfNeeded();
            if (miniPlayerPanels != null)
                foreach (var panel in miniPlayerPanels)
                    panel.SetInactiveIfNeeded();
            SetInactiveIfNeeded();
        }
        public void OnOnlineCoopStarted() {
            // The pool is built only once; later starts reuse the same three panels, which Reset
            // has hidden.
            if (miniPlayerPanels == null || miniPlayerPanels.Length == 0) {
                var length = 3;
                miniPlayerPanels = new HUD_MiniPlayerPanel[length];
                miniPlayerPanels[0] = miniPlayerPanelPrefab;

                var parent = miniPlayerPanelPrefab.transform.parent;
                for (int i = 1; i < length; i++) {
                    miniPlayerPanels[i] = Instantiate(miniPlayerPanelPrefab, parent);
                }
            }
        }
        public void AssignMiniPanelToPlayerStruct(PlayerStruct playerStruct) {
            if (playerStruct == null) {
                Debug.LogError("ERROR: OnlineHudCanvas.AssignMiniPanelToPlayerStruct -- playerStruct is null");
                return;
            }

            // miniPlayerPanels must already have been built by OnOnlineCoopStarted; if all three
            // panels are in use, the player gets no panel and nothing is logged.
            foreach (var miniPanel in miniPlayerPanels) {
                if (!miniPanel.gameObject.activeSelf) {
                    playerStruct.miniPlayerPanel = miniPanel;
                    miniPanel.SetEverything(playerStruct.CreatureStruct.creature);
                    // Moved to the end of its parent's child order, after the panels already
                    // handed out.
                    miniPanel.transform.SetAsLastSibling();
                    miniPanel.gameObject.SetActive(true);
                    SetActiveIfNeeded();
                    return;
                }
            }
            return;
        }
    }
}
