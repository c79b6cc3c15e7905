/*
 * A FurnitureManager for a swing: it draws the roof sprite to match the item number and runs a
 * timer while the cage reports a swinging cat. Start runs Init before ChangeSprite. Update does
 * nothing without a StationaryMove that has a cage manager.
 */
using UnityEngine;

public class SwingManager : FurnitureManager {

    public UISprite roof = null;
    public UISprite useHideSprite = null;

    private float sePlayTime = 0f;

    private void Start() {
        Init();
        ChangeSprite(itemNo);
    }

    private void Update() {
        if (stationaryMove == null || stationaryMove.cageManager == null) {
            return;
        }

        if (stationaryMove.cageManager.CheckSwingCat()) {
            // The timer wraps once it passes one second, so it cycles roughly every second while
            // CheckSwingCat is true.
            if (sePlayTime > 1.0f) {
                sePlayTime = 0f;
            }
            sePlayTime += Time.deltaTime;
        }
    }

    public void Reset() {
        
    }

    /// <summary>
    /// 配置確定して生き物を乗せるまで大きさを調整しない
    /// </summary>
    public void End() {
        // スケール調整
        transform.localScale = Vector3.one;
    }

    public void ChangeSprite(int itemNo) {
        base.ChangeSprite(itemNo);
        // The base sprite is set first. Example: itemNo 3 gives the roof sprite swing_3_2.
        roof.spriteName = "swing_" + itemNo + "_2";
    }
}
