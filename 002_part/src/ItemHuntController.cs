/*
 * Runs a timed item-gathering minigame. Start spawns each item prefab at a random, distinct spawn
 * point and picks up to three distinct target items, and StartGame starts a coroutine that raises
 * the water plane over totalGameTime seconds. The player fills an inventory of at most three
 * items, and ClearInventory scores each held item against the targets, clears matched targets and
 * refills empty target slots from items not yet chosen. Update ends the round once, either when
 * the water reaches full height or when every item has been counted, and its notification buttons
 * both reload the current level. targetUsed is shared by SetTargets and ItemLeft and is indexed in
 * step with items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemHuntController : MonoBehaviour
{
    private const int INVENTORY_SIZE = 3;

    /// <summary>
    /// Length of the round in seconds, over which the water rises from its start height to its full
    /// height.
    /// </summary>
    public int totalGameTime = 180;
    public GameObject spawnPointsParent;
    public Item[] items = new Item[0];

    public GameObject waterPlane;
    public float pointsPerItem = 10f;

    private bool _running = false;

    protected float startTime;
    protected bool waterMaxed;
    protected bool ended;
    /// <summary>
    /// Counts every cleared inventory item, matched or not; numItemsLeft subtracts it from
    /// items.Length, and reaching zero ends the round.
    /// </summary>
    protected int numItemsGathered;

    /// <summary>
    /// Counts matched items only; it is inserted into the end and warning messages.
    /// </summary>
    [HideInInspector]
    public int correctlyGathered;

    protected Item _target1;
    protected Item _target2;
    protected Item _target3;

    /// <summary>
    /// One flag per entry of items, set once that item has been chosen as a target; Start sizes it
    /// before SetTargets reads it.
    /// </summary>
    protected bool[] targetUsed = new bool[0];

    protected SpawnLevel _currentWaterLevel;
    protected bool showedFirstWarning;
    protected bool showedSecondWarning;
    public float waterLevelIncreaseAmount;

    protected List<Item> _inventory = new List<Item>();

    private void Start()
    {
        GamePlayer player = Player.get as GamePlayer;
        player.PlayDefaultBasketAnimation();

        // This must be sized before SetTargets, which indexes it by item position; SpawnItems runs
        // first, so items are placed before targets are picked.
        targetUsed = new bool[items.Length];
        SpawnItems();
        SetTargets();
    }

    public bool running
    {
        get { return _running; }
        set { _running = value; }
    }

    public void StartGame()
    {
        // Guards against restarting, since a second start would reset startTime and launch a
        // second water coroutine.
        if(running == false)
        {
            startTime = Time.time;
            StartCoroutine("IncreaseWaterLevel");

            running = true;
        }
    }

    private void Update()
    {
        // ended makes each outcome fire once; without it the notification would be raised again
        // every frame.
        if(!ended)
        {
            // The water check comes first, so if time runs out in the same frame the last item is
            // counted, the water message is the one shown.
            if(waterMaxed)
            {
                GUIController.get.ShowNotification(
                    string.Format(Local.STR["WaterMax"], correctlyGathered), 
                    Notification.OKButton(Local.STR["Cont"], Continue),
                    Notification.CancelButton(Local.STR["Retry"], TryAgain),
                    Notification.Pause(true));

                ended = true;
            }
            else if(numItemsLeft == 0)
            {
                // The coroutine waits two seconds before showing the completion message.
                StartCoroutine("AllGathered");

                ended = true;
            }
        }
    }

    protected IEnumerator AllGathered()
    {
        yield return new WaitForSeconds(2f);

        GUIController.get.ShowNotification(
            string.Format(Local.STR["AllItemsGathered"], correctlyGathered),
            Notification.OKButton(Local.STR["Cont"], Continue), 
            Notification.CancelButton(Local.STR["Retry"], TryAgain), 
            Notification.Pause(true));
    }

    protected void Continue()
    {
        GameObject.Find("ItemHuntGUI").GetComponent<ItemHuntGUI>().HideItemHuntGUI();
        // Continue and TryAgain both hide the GUI block and then reload the currently loaded
        // level.
        LevelLoader.get.Load(Application.loadedLevelName);
    }

    protected void TryAgain()
    {
        GameObject.Find("ItemHuntGUI").GetComponent<ItemHuntGUI>().HideItemHuntGUI();
        LevelLoader.get.Load(Application.loadedLevelName);
    }

    public float gameTimePercentile
    {
        get
        {
            // Example: with totalGameTime 180 and 90 seconds since StartGame the result is 0.5;
            // past 180 seconds it stays at 1.
            float total = totalGameTime;
            float delta = (Time.time - startTime);
            return Mathf.Clamp(delta / total, 0, 1);
        }
    }

    protected int numItemsLeft
    {
        // Counts items not yet cleared from the inventory, not items still lying in the level.
        get { return items.Length - numItemsGathered; }
    }

    public void GatheredItem()
    {
        // Adds pointsPerItem to the shared Score variable that ItemHuntGUI displays.
        InfoController.get.ModifyVariable("Score", pointsPerItem);
        numItemsGathered++;
        correctlyGathered++;
    }

    public void GatheredIncorrectItem()
    {
        numItemsGathered++;
    }

    public Item target1
    {
        get { return _target1; }
        set { _target1 = value; }
    }

    public Item target2
    {
        get { return _target2; }
        set { _target2 = value; }
    }

    public Item target3
    {
        get { return _target3; }
        set { _target3 = value; }
    }

    /// <summary>
    /// Fills only slots that are null, so after ClearInventory clears matched targets, unmatched
    /// ones keep their item. Each slot draws random indices until an unused one appears, and
    /// ItemLeft first confirms one exists, so the loop ends. Once every item has been used, empty
    /// slots stay null.
    /// </summary>
    protected void SetTargets()
    {
        int roll;
        if(target1 == null && ItemLeft())
        {
            do
            {
                roll = Random.Range(0, items.Length);
            }
            while(targetUsed[roll] == true);
            
            targetUsed[roll] = true;
            target1 = items[roll];
        }

        if(target2 == null && ItemLeft())
        {
            do
            {
                roll = Random.Range(0, items.Length);
            }
            while(targetUsed[roll] == true);
            
            targetUsed[roll] = true;
            target2 = items[roll];
        }

        if(target3 == null && ItemLeft())
        {
            do
            {
                roll = Random.Range(0, items.Length);
            }
            while(targetUsed[roll] == true);
            
            targetUsed[roll] = true;
            target3 = items[roll];
        }
    }

    protected bool ItemLeft()
    {
        // Returns true if any item has not yet been chosen as a target; with an empty items array
        // it returns false.
        for(int i = 0; i < targetUsed.Length; i++)
        {
            if(targetUsed[i] == false)
            {
                return true;
            }
        }

        return false;
    }

    protected void SpawnItems()
    {
        // Spawn points are sorted by their parent object's name into HI, MED and LOW and tagged
        // with that level; points under any other parent only log a message.
        List<ItemSpawnPoint> low = new List<ItemSpawnPoint>();
        List<ItemSpawnPoint> med = new List<ItemSpawnPoint>();
        List<ItemSpawnPoint> hi = new List<ItemSpawnPoint>();

        ItemSpawnPoint[] itemSpawnPoints = spawnPointsParent.GetComponentsInChildren<ItemSpawnPoint>();

        foreach(ItemSpawnPoint itemSpawnPoint in itemSpawnPoints)
        {
            if(itemSpawnPoint.gameObject.transform.parent.name == "HI")
            {
                hi.Add(itemSpawnPoint);
                itemSpawnPoint.spawnLevel = SpawnLevel.HIGH;
            }
            else if(itemSpawnPoint.gameObject.transform.parent.name == "MED")
            {
                med.Add(itemSpawnPoint);
                itemSpawnPoint.spawnLevel = SpawnLevel.MEDIUM;
            }
            else if(itemSpawnPoint.gameObject.transform.parent.name == "LOW")
            {
                low.Add(itemSpawnPoint);
                itemSpawnPoint.spawnLevel = SpawnLevel.LOW;
            }
            else
            {
                Debug.Log("misplaced spawn point");
            }
        }

        // The retry loop below picks distinct indices, so there must be at least as many sorted
        // spawn points as items for it to finish.
        int spawnPoints = low.Count + med.Count + hi.Count;
                        
        bool[] used = new bool[spawnPoints];

        foreach(Item item in items)
        {
            int roll;
            
            do
            {
                roll = Random.Range(0, spawnPoints);
            }
            while(used[roll] == true);
            // Marks the point as taken, then spawns a copy of the item there and copies the
            // point's level onto the spawned item.
            used[roll] = true;
            (Instantiate(item, itemSpawnPoints[roll].transform.position, itemSpawnPoints[roll].transform.rotation) as Item).spawnLevel = itemSpawnPoints[roll].spawnLevel;
        }
    }

    public SpawnLevel currentWaterLevel
    {
        get { return _currentWaterLevel; }
        set { _currentWaterLevel = value; }
    }

    protected IEnumerator IncreaseWaterLevel()
    {
        float startHeight = waterPlane.transform.position.y;
        // The water rises by waterLevelIncreaseAmount from wherever the plane stands when the
        // round starts.
        float targetHeight = startHeight + waterLevelIncreaseAmount;

        do
        {
            float newHeight = Mathf.Lerp(startHeight, targetHeight, gameTimePercentile);

            // The round is split into thirds. 59 of 180 seconds gives about 0.328, which is LOW;
            // 60 seconds gives about 0.333, which is MEDIUM; anything above 0.66 is HIGH.
            currentWaterLevel = (gameTimePercentile <= 0.33f) ? SpawnLevel.LOW : (gameTimePercentile <= 0.66f)  ? SpawnLevel.MEDIUM : SpawnLevel.HIGH;

            // Each warning is shown once, the first time its level is reached, and both pause the
            // game through the notification.
            if(currentWaterLevel == SpawnLevel.MEDIUM && !showedFirstWarning)
            {
                GUIController.get.ShowNotification(
                    string.Format(Local.STR["Warning1"], correctlyGathered), 
                    Notification.OKButton(Local.STR["Cont"]),
                    Notification.Pause(true));

                showedFirstWarning = true;
            }

            if(currentWaterLevel == SpawnLevel.HIGH && !showedSecondWarning)
            {
                GUIController.get.ShowNotification(
                    string.Format(Local.STR["Warning2"], correctlyGathered), 
                    Notification.OKButton(Local.STR["Cont"]),
                    Notification.Pause(true));

                showedSecondWarning = true;
            }

            waterPlane.transform.position = new Vector3(waterPlane.transform.position.x, newHeight, waterPlane.transform.position.z);
            // Yields one frame per step, so the height follows the clock every frame.
            yield return 0;
        }
        while (gameTimePercentile < 1f);

        // Snaps to the exact target after the loop, because the last lerp step may have run just
        // before the fraction reached 1.
        waterPlane.transform.position = new Vector3(waterPlane.transform.position.x, targetHeight, waterPlane.transform.position.z);
        
        // Update reads this flag and then ends the round.
        waterMaxed = true;

        yield break;
    }

    public List<Item> inventory
    {
        get { return _inventory; }
        set { _inventory = value; }
    }

    public bool AddToInventory(Item item)
    {
        // Refuses a fourth item, and the caller learns of it from the false return.
        if(inventory.Count < INVENTORY_SIZE)
        {
            inventory.Add(item);
            return true;
        }
        
        return false;
    }

    public bool RemoveFromInventory(Item item)
    {
        // Returns false when the item was not in the inventory.
        if(!inventory.Remove(item))
        {
            return false;
        }

        return true;
    }

    public void ClearInventory()
    {
        // Each held item counts toward numItemsGathered exactly once, matched or not, before the
        // list is emptied and empty target slots are refilled.
        foreach(Item item in inventory)
        {
            if(ItemMatch(item))
            {
                GatheredItem();
            }
            else
            {
                GatheredIncorrectItem();
            }
        }

        inventory.Clear();

        SetTargets();
    }

    protected bool ItemMatch(Item item)
    {
        // Compares the target's object name with the held item's itemName and clears the first
        // matching slot. Two held items with the same name can satisfy two slots only if both
        // slots hold that name.
        if(target1 && target1.name == item.itemName)
        {
            target1 = null;
            return true;
        }

        if(target2 && target2.name == item.itemName)
        {
            target2 = null;
            return true;
        }

        if(target3 && target3.name == item.itemName)
        {
            target3 = null;
            return true;
        }

        return false;
    }

    public string GetSignal(Item item)
    {
        // Only TestItem has its own signal; any other name logs a warning and falls back to
        // PickUp_2.
        switch(item.itemName)
        {
            case "TestItem": return "PickUp_1";
        }

        Debug.LogWarning("you have not assigned a signal for " + item.name);

        return "PickUp_2";
    }
}
