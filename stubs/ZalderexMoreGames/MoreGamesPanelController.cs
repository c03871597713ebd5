// Stand-in for the cross-promotion "more games" panel (namespace ZalderexMoreGames) that MenuLogic opens.
// There is no promotion server: StartDataDownload finds no data, so isSuccessDataDonloaded stays false, and
// Show logs and marks the panel shown (IsShown, the stand-in's own record) with nothing in it.
using UnityEngine;

namespace ZalderexMoreGames
{
    public class MoreGamesPanelController
    {
        static MoreGamesPanelController instance;

        public static MoreGamesPanelController Instance { get { return instance ?? (instance = new MoreGamesPanelController()); } }

        /// <summary>Whether Show has been called (stand-in's own).</summary>
        public bool IsShown { get; private set; }

        public bool isSuccessDataDonloaded() { return false; }

        public void StartDataDownload() { Debug.Log("[MoreGames] StartDataDownload: no promotion data"); }

        public void Show()
        {
            IsShown = true;
            Debug.Log("[MoreGames] Show (empty panel)");
        }

        internal static void Reset() { instance = null; }
    }
}
