/*
 * Draws the minigame's on-screen panels while the round runs. Start looks up the controller and
 * shows an intro notification whose button calls SignalStart, which starts the round and registers
 * DrawItemHuntGUI as a GUI block. The draw callback does nothing until the controller reports
 * running, then lays out the score, the held inventory and the three target slots. Each panel's
 * area is given as fractions of the screen. The controller's Continue and TryAgain call
 * HideItemHuntGUI before reloading the level.
 */
using UnityEngine;

public class ItemHuntGUI : MonoBehaviour
{
    protected ItemHuntController controller;
    protected GUIController.GUIBlock itemHuntBlock;

    public GUIStyle tooltipStyle;

    public Rect popularityRect;
    public GUIStyle popularityStyle;

    public Rect inventoryRect;
    public GUIStyle inventoryStyle;

    public Rect desiredItemsRect;
    public Texture2D kamalPortrait;
    public Texture2D imrisPortrait;
    public Texture2D dudPortrait;
    public GUIStyle characterStyle;
    public GUIStyle desiredItemStyle;

    private void Start()
    {
        // GameObject.Find returns null when no object has that name, so this lookup expects an
        // object named ItemHuntController in the scene.
        controller = GameObject.Find("ItemHuntController").GetComponent<ItemHuntController>();

        if (controller == null)
        {
            Debug.LogWarning("could not find ItemHuntController obj");
        }
        
        GUIController.get.ShowNotification(Local.STR["ItemHuntIntro"], Notification.OKButton(Local.STR["StartGame"], SignalStart));
    }

    protected void SignalStart()
    {
        controller.StartGame();
        ShowItemHuntGUI();
    }

    protected void ShowItemHuntGUI()
    {
        // Registers the block only once; a repeat call leaves the existing block in place.
        if (itemHuntBlock == null)
        {
            itemHuntBlock = GUIController.get.ShowBlock(DrawItemHuntGUI, 0f);
        }
    }

    public void HideItemHuntGUI()
    {
        // Skips closing when the GUI controller no longer exists.
        if (itemHuntBlock != null && GUIController.exist)
        {
            GUIController.get.CloseBlock(itemHuntBlock, 0f);
        }
    }

    protected void DrawItemHuntGUI(GUIController.GUIBlock block)
    {
        // Between SignalStart and the running flag being set, the block is registered but draws
        // nothing.
        if(!controller.running)
        {
            return;
        }

        Rect screenRect = CameraController.get.screenRect;

        GUILayout.BeginArea(screenRect);
        {
            DrawPopularity();
            DrawInventory();
            DrawDesiredItems();
        }
        GUILayout.EndArea();
    }

    protected void DrawPopularity()
    {
        // popularityRect holds fractions of the screen; for example, x 0.1 on a 1280-pixel-wide
        // screen gives 128 pixels.
        Rect screenRect = new Rect(popularityRect.x * CameraController.get.screenWidth, popularityRect.y * CameraController.get.screenHeight, popularityRect.width * CameraController.get.screenWidth, popularityRect.height * CameraController.get.screenHeight);

        GUILayout.BeginArea(screenRect);
        {
            GUILayout.BeginVertical();
            {
                GUILayout.FlexibleSpace();
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label(Local.STR["Popularity"] + ": ", popularityStyle);
                    GUILayout.FlexibleSpace();
                    // Shows the Score variable rounded to a whole number.
                    GUILayout.Label(Mathf.RoundToInt(InfoController.get.GetVariable<float>("Score")).ToString(), popularityStyle);
                }
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }

    protected void DrawInventory()
    {
        Rect screenRect = new Rect(inventoryRect.x * CameraController.get.screenWidth, inventoryRect.y * CameraController.get.screenHeight, inventoryRect.width * CameraController.get.screenWidth, inventoryRect.height * CameraController.get.screenHeight);

        GUILayout.BeginArea(screenRect);
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                // Draws one image per held item, up to the inventory limit of three.
                foreach(Item item in controller.inventory)
                {
                    GUILayout.Label(new GUIContent(item.previewImage, item.tooltip), desiredItemStyle);
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();
    }

    protected void DrawDesiredItems()
    {
        Rect screenRect = new Rect(desiredItemsRect.x * CameraController.get.screenWidth, desiredItemsRect.y * CameraController.get.screenHeight, desiredItemsRect.width * CameraController.get.screenWidth, desiredItemsRect.height * CameraController.get.screenHeight);

        GUILayout.BeginArea(screenRect);
        {
            GUILayout.BeginVertical();
            {
                // Three slots, one for each of target1 to target3.
                for(int i = 0; i < 3; i++)
                {
                    DrawDesiredItem(i);
                    GUILayout.Space(20);
                }
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }

    protected void DrawDesiredItem(int i)
    {
        string name = string.Empty;
        Texture2D image = null;

        // Each slot index has a fixed character label and portrait; any other index gets an empty
        // label and no image.
        switch(i)
        {
            case 0:
            {
                name = "Kamal";
                image = kamalPortrait;
                break;
            }
            case 1:
            {
                name = "Imris";
                image = imrisPortrait;
                break;
            }
            case 2:
            {
                name = "Dud";
                image = dudPortrait;
                break;
            }
            default:
            {
                break;
            }
        }

        GUILayout.BeginHorizontal();
        {
            GUILayout.FlexibleSpace();
            GUILayout.Label(new GUIContent(name, image), characterStyle);
            GUILayout.FlexibleSpace();
        }
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal(GUI.skin.box, GUILayout.Width(105f), GUILayout.Height(105f));
        {
            GUILayout.FlexibleSpace();

            // A cleared or never-filled target leaves its box empty.
            Item item = (i == 0) ? controller.target1 : (i == 1) ? controller.target2 : controller.target3;
            
            if(item)
            {
                // The tooltip depends on the slot index as well as the item.
                GUILayout.Label(new GUIContent(item.previewImage, item.GetToolTip(i)), desiredItemStyle);
            }

            GUILayout.FlexibleSpace();
        }
        GUILayout.EndHorizontal();
    }
}
