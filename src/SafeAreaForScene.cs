/*
 * Fits a UI panel to the screen once, in Awake, by reading Screen.safeArea and, when the emulation
 * flag is on, shrinking the panel to a fixed 95% scale and moving it and an optional main button
 * up by the same amount. GetPanelMove depends on GetPanelScale, which reads its factor from
 * GetSafeAreaScale.
 */
using UnityEngine;

public class SafeAreaForScene : MonoBehaviour
{

    public GameObject MainButton;

    private RectTransform ThisPanel;
    private Rect safeArea;                      // 実際に機能しているSafeArea.Widthを記録しておく
    private bool emulateIPhoneX;                // SafeAreaのエミュレートをやるかのフラグ

    private void Awake()
    {
        ThisPanel = GetComponent<RectTransform>();
        ApplySafeArea(); // SafeAreaをパネルのRectに適用する
    }

    public Vector2 GetSafeAreaScale()          // Safeareaのサイズを取る
    {
        safeArea.width += 50f;  // だんだん調整する、そうしないとはまらない。
        // The scale returned is fixed at 0.95 on both axes, so the panel scale and the offset do
        // not depend on the screen.
        return new Vector2(0.95f, 0.95f);
    }

    public Vector2 GetPanelMove()
    {
        Vector2 PanelScale = GetPanelScale();
        // The height lost to the shrink is split by four; for example a panel 1000 high at 0.95
        // loses 50, so it moves up 12.5.
        float y = ThisPanel.sizeDelta.y * (1 - PanelScale.y);
        return new Vector2(0, y/4);
    }

    public Vector2 GetPanelScale()
    {
        Vector2 SafeAreaScale = GetSafeAreaScale();
        // The smaller axis is used for both, so the panel keeps its aspect ratio.
        float Scale = SafeAreaScale.x > SafeAreaScale.y ? SafeAreaScale.y : SafeAreaScale.x;
        return new Vector2(Scale,Scale);
    }

    /// <summary>
    /// SafeAreaのRectをパネルに適用する
    /// </summary>
    private void ApplySafeArea()
    {
        safeArea = Screen.safeArea;

        // Without the flag, Awake only stores the safe area and leaves the panel's scale and
        // position as they are.
        if (emulateIPhoneX)     // エミュレートの場合は決め打ちしてあげる
        {
            var pos = ThisPanel.localPosition;
            Vector2 PanelScale = GetPanelScale();
            ThisPanel.localScale = new Vector3(PanelScale.x, PanelScale.y, 1f);
            Vector2 Move = GetPanelMove();
            pos.x += Move.x;
            pos.y += Move.y;
            ThisPanel.localPosition = pos; // ズレる分は下げてあげる
            if (MainButton)
            {
                // The button moves up by the same y offset as the panel, keeping its x and z.
                MainButton.transform.localPosition = new Vector3(MainButton.transform.localPosition.x, MainButton.transform.localPosition.y + Move.y, MainButton.transform.localPosition.z);
            }
        }
    }
}
