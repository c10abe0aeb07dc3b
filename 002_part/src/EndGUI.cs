/*
 * Shows an end-of-game overlay through GUIController. Start opens one GUI block at depth 20, and
 * Clear closes it. Enabling the component subscribes ProcessInput to the controller's input event,
 * and disabling it unsubscribes.
 */
using UnityEngine;

public class EndGUI : IngameGUI {

    protected GUIController.GUIBlock finalBlock;
    
    public void Start()
    {
        ShowFinal();
    }
    
    public override void Clear()
    {
        base.Clear();
        HideFinal();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GUIController.get.processInput += ProcessInput;
    }
    
    protected override void OnDisable ()
    {
        base.OnDisable();
        // Checked before unsubscribing, because the controller may already be gone when this
        // object is disabled during teardown.
        if(GUIController.exist)
        {
            GUIController.get.processInput -= ProcessInput;
        }
    }

    protected void ProcessInput()
    {

    }
    
    protected void ShowFinal()
    {
        // The null guard means repeated calls open only one block.
        if(finalBlock == null)
        {
            finalBlock = GUIController.get.ShowBlock(DrawFinal, 0f);
            finalBlock.depth = 20;
        }
    }
    
    protected void HideFinal()
    {
        // The block is cleared only after a successful close. If the controller no longer exists,
        // the reference is kept.
        if(finalBlock != null && GUIController.exist)
        {
            GUIController.get.CloseBlock(finalBlock, 0f);
            finalBlock = null;
        }
    }
    
    protected void DrawFinal(GUIController.GUIBlock block)
    {
        Rect screenRect = CameraController.get.screenRect;
        GUI.BeginGroup(screenRect);
        GUI.EndGroup();
    }
}
