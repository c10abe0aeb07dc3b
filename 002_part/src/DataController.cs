/*
 * Holds the state of one game session (regions, districts, foreign relations, political power,
 * advisor cards and newspaper history) in one persistent controller, and runs the timed round loop
 * that drives the other scenes. RunRounds counts down each round, loads the region scene and waits
 * for it to end. It then calls UpdateData, which advances food, health, popularity, floods, rebels
 * and refugees and rolls totals up from districts to regions to the country, before the newspaper
 * scene is shown. Card plays enter through UseCard, which spends political power, counts
 * achievements and hands off to ApplyCardEffect; the target district and region come from the
 * "District" and "Area" strings in PlayerPrefs. Steam stats are kept in local counters that are
 * written, stored and read back through the Steam callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Steamworks;

public class DataController : MonoBehaviour {
    
    public bool isThisAWebplayerDemoBuild; //makes the game loop until round 3
    
    /// <summary>
    /// Single shared instance, created on first access through the static get property and kept
    /// alive across scene loads.
    /// </summary>
    private static DataController instance = null;
    
    private bool _showingHelp = true;
    public bool showingHelp {
        get { return _showingHelp; }
        set { _showingHelp = value; }
    }
    
    private bool _muted = false;
    public bool muted {
        get { return _muted; }
        // The setter forwards the new state to the sound system as well as storing it, so the
        // sound system follows this flag.
        set { _muted = value; Sound.get.Mute(value); }
    }
    
    /// <summary>
    /// Per-tutorial flags; ResetData replaces the array with ten entries, all false.
    /// </summary>
    [HideInInspector]
    public bool[] tutorialShown = new bool[] {};
    
    private bool _showRefugeeTutorial;
    public bool showRefugeeTutorial {
        get { return _showRefugeeTutorial; }
        set { _showRefugeeTutorial = value; }
    }
    
    private bool _showRebelTutorial;
    public bool showRebelTutorial {
        get { return _showRebelTutorial; }
        set { _showRebelTutorial = value; }
    }
    
    private bool _showFoodTutorial;
    public bool showFoodTutorial {
        get { return _showFoodTutorial; }
        set { _showFoodTutorial = value; }
    }
    
    /// <summary>
    /// The whole simulation state for the session; ResetData replaces it with a fresh Data object.
    /// </summary>
    public Data data;
    
    /// <summary>
    /// Seconds per round; RunRounds copies it into timeLeft at the start of each round, and
    /// timeLeftPercentile divides by it.
    /// </summary>
    protected float roundTime = 180f;
    protected float timeLeft = 0f;
    /// <summary>
    /// Rounds still to play. It counts down from 14, so currentRound is 14 minus this value.
    /// </summary>
    protected int numRounds = 14;
    /// <summary>
    /// When set, the countdown loop in RunRounds ends the current round at the next frame, even if
    /// time is left.
    /// </summary>
    protected bool forceRound;
    
    //-----
    
    public AdvisorCard[] healthCards = new AdvisorCard[] {};
    public AdvisorCard[] popularityCards = new AdvisorCard[] {};
    public AdvisorCard[] controlCards = new AdvisorCard[] {};
    public AdvisorCard[] relationsCards = new AdvisorCard[] {};
    
    //-----
    
    protected List<NewspaperArticle> articleHistory = new List<NewspaperArticle>();
    
    /// <summary>
    /// Lazy creation: the first access clones the DataController prefab from Resources, marks it to
    /// survive scene loads and runs InitializeData. Later accesses return that same object.
    /// </summary>
    public static DataController get {
        get {
            if(instance == null) {
                instance = Instantiate(Resources.Load("Pakistan/EditMode/DataController", typeof(DataController))) as DataController;
                DontDestroyOnLoad(instance);
                instance.InitializeData();
            }
            return instance;
        }
    }
    
    /// <summary>
    /// False while InitializeData is resetting the data; it is set to true before the Steam stats
    /// are requested.
    /// </summary>
    public bool initted { get; set; }
    
    /// <summary>
    /// Reads the demo flag from InfoController, rebuilds all game data and then asks Steam for
    /// stored stats. The Steam request is skipped when Steam is not initialized.
    /// </summary>
    public void InitializeData() {
        initted = false;
        
        isThisAWebplayerDemoBuild = InfoController.get.IsVariableSet("Demo");
        
        ResetData();
        
        initted = true;
        
        LoadSteamData();
    }
    
    /// <summary>
    /// Builds a fresh session: new Data, cleared card counters, empty newspaper history, all
    /// tutorial flags off.
    /// </summary>
    protected void ResetData() {
        data = new Data();
        
        ResetCards();
        ResetNewspaper();
        
        tutorialShown = new bool[10];
        showRefugeeTutorial = showRebelTutorial = showFoodTutorial = false;
        
        // Political power starts as the sum of the regions' banked power and every district's
        // politicalPowerGeneration, added to whatever the new Data holds.
        CollectPoliticalPower();
    }
    
    /// Timer for game
    
    public void StartGameTimer() {
        // Restarting stops the running loop first, so two RunRounds coroutines never count down at
        // once. It then restores the round count and length before starting again.
        StopRounds();
        
        StopCoroutine("StopGameTimer");
        
        numRounds = 14;
        timeLeft = 0f;
        roundTime = 180f;
        
        // Started by name so that StopRounds can stop it with StopCoroutine by the same name;
        // Unity's string overload only stops coroutines started by string.
        StartCoroutine("RunRounds");
    }
    
    /// <summary>
    /// 0 until the first round ends. After the first region scene, numRounds drops to 13, so
    /// UpdateData and the newspaper see round 1.
    /// </summary>
    public int currentRound {
        get { return 14 - numRounds; }
    }
    
    /// <summary>
    /// Ends the countdown of the current round early; RunRounds clears the flag again when the next
    /// round begins.
    /// </summary>
    public void ForceNextRound() {
        forceRound = true;
    }
    
    /// <summary>
    /// Stops the loop without reaching the end-game code, so no Win value is written and no ending
    /// scene loads.
    /// </summary>
    public void StopRounds() {
        StopCoroutine("RunRounds");
    }
    
    /// <summary>
    /// Each pass counts down one round, then either ends the demo or plays the region scene,
    /// updates the data and shows the newspaper. After 14 rounds it rolls the win and loads the
    /// ending scene.
    /// </summary>
    protected IEnumerator RunRounds() {
        while(numRounds > 0) {
            
            forceRound = false;
            
            timeLeft = roundTime;
            
            // The timer stops running while a tutorial is showing, so the player loses no round
            // time reading it.
            while(timeLeft > 0f && !forceRound) {
                //don't decrement if a tutorial is up
                if(TutorialController.get == null || (TutorialController.get != null && !TutorialController.get.IsShowing())) {
                    timeLeft -= Time.deltaTime;
                }
                yield return 0;
            }
            
            // In a demo build the loop loads the end-of-demo scene once more than three rounds
            // have passed. It does not break out: numRounds is not decremented on this path.
            if(@get.currentRound > 3 && @get.isThisAWebplayerDemoBuild) {
                Application.LoadLevel("EndOfDemo");
            }
            else {//turn on round mode
                // RoundMode is the handshake with the region scene. The loop first waits until the
                // region scene is actually loaded, then waits until that scene is left or sets
                // RoundMode away from 1.
                PlayerPrefs.SetInt("RoundMode", 1);
                //start region
                Application.LoadLevel("Region");
                
                //wait for region to start
                while(Application.loadedLevelName != "Region") {
                    yield return 0;
                }
                
                //wait for region to finish
                while(Application.loadedLevelName == "Region" && PlayerPrefs.GetInt("RoundMode") == 1) {
                    yield return 0;
                }
                
                // Decremented before UpdateData so that currentRound inside UpdateData already
                // reports the round that just ended, which the flood checks compare against.
                numRounds--;
                            
                UpdateData();
                
                //newspaper
                Application.LoadLevel("Newspaper");
                
                //wait for newspaper to start
                while(Application.loadedLevelName != "Newspaper") {
                    yield return 0;
                }
                
                //wait for newspaper to finish
                while(Application.loadedLevelName == "Newspaper") {
                
                    yield return 0;
                }
            }
        }
        
        //end game
        float endPopularity = data.popularity;
        // Win chance starts from national popularity, then subtracts the control shortfall below
        // 50 and a quarter of the health shortfall below 50. Only the health term is divided by 4.
        // Example: popularity 60, control 40, health 30 gives 60 - (10 + 5) = 45.
        int endWinChance = Mathf.CeilToInt(endPopularity - ((50f - data.control) + (50f - data.health) / 4f));
        // Banked political power adds one point per started hundred. For example, 250 power gives
        // ceil(2.5) = 3, and 0 power gives 0.
        int ppExtra = Mathf.CeilToInt(data.politicalPower / 100f);
        
        endWinChance += ppExtra;
        
        // Random.Range with ints returns 0 to 99, so a chance of 45 wins on 46 of the 100 values.
        // A chance of 0 or less never wins, because it must also be above zero.
        bool win = UnityEngine.Random.Range(0, 100) <= endWinChance && endWinChance > 0;
        
        PlayerPrefs.SetInt("Win", (win ? 1 : 0));
        
        if(win) {
            IncrementSteamAchievementStat(AchievementId.MrPresident);
        }
        
        Application.LoadLevel("Ending");
    }

    /// <summary>
    /// Fraction of the round still left, from 1 at the start down to 0; for example, 45 seconds
    /// left of 180 gives 0.25.
    /// </summary>
    public float timeLeftPercentile { get { return timeLeft / roundTime; } }
    
    /// <summary>
    /// End-of-round simulation. For each region it updates each district, then sums districts into
    /// the region, rolls for rebels and refugee totals, and finally collects political power and
    /// computes the national averages weighted by population.
    /// </summary>
    protected void UpdateData() {
        Debug.Log("UPDATE");
        //go through all districts and update values
        int deathToll_rebels = 0;
        int refugees = 0;
        int deathToll_total = 0;
        
        foreach(Region r in data.regions) {
            foreach(District d in r.districts) {
                //---HEALTH
                bool hasFoodConsumptionPenalty = false;
                // The food need is population / 100000, using integer division before rounding; a
                // district of 250000 needs 2. Storage above the need raises health by 5, below it
                // lowers health by 5, and an exact match leaves it unchanged.
                if(d.foodStorage > Mathf.RoundToInt(d.population / 100000)) {
                    d.health = Mathf.Clamp(d.health + 5, 0 , 100);
                }
                else if(d.foodStorage < Mathf.RoundToInt(d.population / 100000)) {
                    hasFoodConsumptionPenalty = true;
                    d.health = Mathf.Clamp(d.health - 5, 0 , 100);
                }
                
                //---CONTROL
                //regional is changed not district
                
                //----POPULARITY
                int controlPopularity = r.control / 5;
                int healthPopularity = r.health / 5;
                
                //take out the previous round's base; the new one is added back below
                d.popularity -= d.basePopularity;
                // Popularity keeps a base part derived from the region's control and health. Those
                // region values are still the previous round's, because they are recomputed only
                // after this loop. For example, control 60 and health 40 give 12 + 8 = 20.
                d.basePopularity = controlPopularity + healthPopularity;
                
                if(hasFoodConsumptionPenalty) {
                    d.popularity -= 5;
                }
                // Each full 100000 refugees costs one popularity point, in integer division. This
                // is applied before the new base is added back and the result is clamped to
                // 0..100.
                d.popularity -= d.refugees / 100000;
                
                //we will subtract the refugee count from your popularity
                d.popularity = Mathf.Clamp(d.popularity + d.basePopularity, 0 , 100);
                
                //FLOOD
                bool isNextRoundDistrict = (d.expectedFloodRound == DataController.get.currentRound && d.expectedFloodRound != -1);
                
                // Cholera can start only in a district that was already flooded before this
                // round's flood check and is short of food. The chance is 75 minus health, so
                // health 75 or more gives 0, which still matches a roll of 0.
                if(d.flooded && d.foodStorage < d.population / 100000) {
                    int chance = Mathf.Clamp(75 - d.health, 0, 100);
                    if(UnityEngine.Random.Range(0, 100) <= chance) {
                         d.cholera = true;
                    }
                }
                
                // Any district whose expected flood round has come floods. The round where
                // expectedFloodRound equals currentRound is the first flood round, with heavy
                // losses. Later rounds add a tenth of the refugee inflow. -1 means the district
                // never floods.
                if(d.expectedFloodRound <= DataController.get.currentRound && d.expectedFloodRound != -1) {
                    d.flooded = true;
                    
                    if(d.floodRisk > 0 && isNextRoundDistrict) {
                        // A first flood destroys floodRisk percent of stored food; for example,
                        // risk 20 on 100 storage removes 20.
                        d.foodStorage -= Mathf.RoundToInt(d.foodStorage * d.floodRisk / 100F);
                    }
                    if(isNextRoundDistrict) {
                        // First-flood deaths are 0.04% of the current refugees; 100000 refugees
                        // give 40 deaths.
                        d.deathToll += Mathf.RoundToInt(d.refugees * 0.0004F);
                    }
                    
                    float randomChange = UnityEngine.Random.Range(-2.5F, 2.5F);
                    
                    if(isNextRoundDistrict) {
                        float percent = Mathf.Clamp(d.floodRisk + randomChange, 0F, 100F);
                        // Risk 20 with a random shift of +1.5 gives 21.5%. With 1000000 people and
                        // 100000 already refugees, 0.215 × 900000 = 193500 new refugees; later
                        // rounds would add 19350.
                        d.refugees += Mathf.RoundToInt((percent / 100F) * (d.population - d.refugees));
                    
                        isNextRoundDistrict = false;
                    }
                    else {
                        float percent = Mathf.Clamp(d.floodRisk + randomChange, 0F, 100F);
                        d.refugees += Mathf.RoundToInt((percent / 100F) * (d.population - d.refugees) / 10F);
                    }
                     
                    if(d.refugees > 0) {
                        showRefugeeTutorial = true;
                    }
                }
                
                // Negative storage can only come from the flood loss above, since the consumption
                // step at the end clamps to zero. It adds deaths at 0.02% of refugees.
                if(d.foodStorage < 0) {
                    showFoodTutorial = true;
                    d.deathToll += Mathf.RoundToInt(d.refugees * 0.0002F);
                }
                
                if(d.cholera) {
                    d.deathToll += Mathf.RoundToInt(d.refugees * 0.0003F);
                }
                
                // Consumption is taken after all the checks above, so this round's health and
                // cholera tests use the storage from before eating.
                d.foodStorage = Mathf.Clamp(d.foodStorage - d.foodConsumption, 0, 1000000);
            }
            
            //update region
            int population = 0;
            // Region health and popularity are district values weighted by population. Districts
            // of 1000000 at 80 and 3000000 at 40 give (800000 + 1200000) × 100 / 4000000 = 50.
            int totalHealth = 0;
            int totalPopularity = 0;
            int totalDeathToll = 0;
            int totalRefugees = 0;
            foreach(District d in r.districts) {
                population += d.population;
                totalHealth += Mathf.RoundToInt((d.population * d.health) / 100F);
                totalPopularity += Mathf.RoundToInt((d.population * d.popularity) / 100F);
                if(d.cholera) {
                    r.cholera = true; 
                }
                totalDeathToll += d.deathToll;
                totalRefugees += d.refugees;
            }
            
            r.health = Mathf.RoundToInt((totalHealth * 100F) / population);
            r.popularity = Mathf.RoundToInt((totalPopularity * 100F) / population);
            
            r.deathToll = totalDeathToll;
            deathToll_total += r.deathToll;
            
            r.refugees = totalRefugees;
            
            // rebelsKilled on the region is a running total, so the national figure written at the
            // end is the sum of all kills so far, not this round's.
            deathToll_rebels += r.rebelsKilled;
            
            //REBELS
            int nukePenalty = r.hasNuke ? 5 : 0;
            // Lower control raises the spawn chance, and a region still holding a nuke adds 5. The
            // value is clamped to at least 1, so every region builds up some chance each round.
            int spawnChance = Mathf.Clamp(65 - r.control + nukePenalty, 1, 100);
            
            // The chance accumulates across rounds until a spawn. Control 40 without a nuke adds
            // 25 per round, so the roll succeeds on values below 25, then 50, then 75.
            r.rebelSpawnChance += spawnChance;
            // A spawn adds one rebel, resets the accumulated chance and costs the region 10
            // control, which also raises its future spawn chance.
            if(UnityEngine.Random.Range(0, 100) < r.rebelSpawnChance) {
                r.rebels++;
                showRebelTutorial = true;
                
                r.rebelSpawnChance = 0; //reset
                
                r.control = Mathf.Clamp(r.control - 10, 0, 100); //reset
            }
            
            //refugee transfer to camps
            
            int totalCampCapacity = 0;
            int totalCamped = 0;
            int newRefugeeTotal = 0;
            int floodRisk = 0;
            foreach(District d in r.districts) {
                // Each camp holds 250000 people; campCapacityLeft is total camp space minus the
                // people already in camps.
                totalCampCapacity += d.camps * 250000;
                totalCamped += d.refugeesInCamps;
                refugees += d.refugees;
                
                newRefugeeTotal += d.refugees;
                floodRisk += d.floodRisk;
            }
            
            // The count written here is overwritten two lines below by newRefugeeTotal, which
            // holds only this region's districts. The running refugees sum is kept for the
            // national total.
            r.refugees = refugees;
            r.campCapacityLeft = totalCampCapacity - totalCamped;
            
            //---Sector back
            //update sector refugee count
            r.refugees = newRefugeeTotal;
            
            //Food Storage
            r.SetFoodStorage();
            
            // Region flood risk is the plain, unweighted average of its districts' risks, in
            // integer division.
            r.floodRisk = floodRisk / r.districts.Count;
        }
        
        // Collected after the region pass, so it adds each district's generation and any banked
        // region power to the national pool once per round.
        CollectPoliticalPower();
        
        // The national averages weight each region by its stored population, which this class
        // writes only in SetCampCapacityLeft.
        int pop = 0;
        int h = 0;
        int c = 0;
        int p = 0;
        foreach(Region r in data.regions) {
            pop += r.population;
            h += Mathf.RoundToInt((r.population * r.health) / 100F);
            c += Mathf.RoundToInt((r.population * r.control) / 100F);
            p += Mathf.RoundToInt((r.population * r.popularity) / 100F);
        }
        
        data.health = Mathf.RoundToInt((h * 100F) / pop);
        data.control = Mathf.RoundToInt((c * 100F) / pop);
        data.popularity = Mathf.RoundToInt((p * 100F) / pop);
        
        data.rebelsKilled = deathToll_rebels;
        data.refugees = refugees;
        data.deathToll = deathToll_total;
    }

    /// <summary>
    /// Adds every region's banked politicalPower (then zeroes it, so it is counted once) plus each
    /// district's per-round generation. Region politicalPowerGeneration is not part of this sum.
    /// </summary>
    private void CollectPoliticalPower() {
        int powerGain = 0;
        foreach(Region r in data.regions) {
            powerGain += r.politicalPower;
            r.politicalPower = 0;
            
            foreach(District d in r.districts) {
                powerGain += d.politicalPowerGeneration;
            }
        }
        
        data.politicalPower += powerGain;
    }
    
    //needed when local changes are made (example: a card changed the district health)
    protected void UpdateAdvisorValues() {
        //UPDATE TOTALS
        int pop = 0;
        // Same population-weighted roll-up as at the end of UpdateData, but it does not touch
        // region values, only the national health, control and popularity.
        int h = 0;
        int c = 0;
        int p = 0;
        
        foreach(Region r in data.regions) {
            pop += r.population;
            h += Mathf.RoundToInt((r.population * r.health) / 100F);
            c += Mathf.RoundToInt((r.population * r.control) / 100F);
            p += Mathf.RoundToInt((r.population * r.popularity) / 100F);
        }
        
        data.health = Mathf.RoundToInt((h * 100F) / pop);
        data.control = Mathf.RoundToInt((c * 100F) / pop);
        data.popularity = Mathf.RoundToInt((p * 100F) / pop);
    }
    
    /// <summary>
    /// Moves at most 50000 refugees into the district's camps per call and never fills camps past
    /// 250000 per camp. It then refreshes every region's camp totals.
    /// </summary>
    public void MoveRefugeesToCamps(DistrictID districtID) {
        District d = GetDistrict(districtID);
        
        int totalCampCapacity = 250000 * d.camps;
        int campSpaceLeft = totalCampCapacity - d.refugeesInCamps;
        
        // With 50000 or more space, up to 50000 people move. For example, 40000 refugees all move,
        // while 70000 leaves 20000 outside.
        if(campSpaceLeft >= 50000) {
            if(d.refugees >= 50000) {
                d.refugees -= 50000;
                d.refugeesInCamps += 50000;
            }
            else {
                int amount = d.refugees;
                d.refugees = 0;
                d.refugeesInCamps += amount;
            }
        }
        else {
            // With less space, the remaining space is filled. Capacity 250000 with 220000 in camps
            // leaves 30000; 40000 refugees become 10000 outside and the camps become full.
            int refugeesLeft = d.refugees;
            if(refugeesLeft <= campSpaceLeft) {
                d.refugees = 0;
                d.refugeesInCamps += refugeesLeft;
            }
            else {
                d.refugees -= campSpaceLeft;
                d.refugeesInCamps = totalCampCapacity;
            }
        }
        
        SetCampCapacityLeft();
    }
    
    /// <summary>
    /// Sends 25000 people home per call, first from refugees outside camps and then from the camps,
    /// clamping both to zero when fewer remain.
    /// </summary>
    public void MoveRefugeesFromCampsToHomes(DistrictID districtID) {
        District d = GetDistrict(districtID);
        
        int refugeesOutsideCamps = d.refugees;
        int refugeesInCamps = d.refugeesInCamps;
        
        if(refugeesOutsideCamps >= 25000) {
            d.refugees -= 25000;
        }
        else if(refugeesOutsideCamps + refugeesInCamps >= 25000) {
            // Outside 10000 and in camps 30000: the 10000 outside go home, the 15000 still needed
            // leave the camps, and 15000 stay.
            int needed = 25000 - refugeesOutsideCamps;
            d.refugees = 0;
            d.refugeesInCamps -= needed;
        }
        else {
            d.refugees = 0;
            d.refugeesInCamps = 0;
        }
        
        SetCampCapacityLeft();
    }
    
    /// <summary>
    /// Rebuilds each region's refugee, camp, capacity and population totals from its districts.
    /// Card effects call it after changing a district so region figures stay consistent.
    /// </summary>
    private void SetCampCapacityLeft() {
        foreach(Region sector in data.regions) {
            int totalRefugees = 0;
            int refugeesInCamps = 0;
            int totalCampsInSector = 0;
            int totalPopulation = 0;
            foreach(District d in sector.districts) {
                totalRefugees += d.refugees;
                refugeesInCamps += d.refugeesInCamps;
                totalCampsInSector += d.camps;
                totalPopulation += d.population;
            }
        
            sector.refugees = totalRefugees;
            sector.refugeesInCamps = refugeesInCamps;
            sector.camps = totalCampsInSector;
            sector.campCapacityLeft = (totalCampsInSector * 250000) - refugeesInCamps;
            // Region population is written here from the district sums; the national averages in
            // UpdateData and UpdateAdvisorValues weight by this value.
            sector.population = totalPopulation;
        }
    }
    
    //--- ACHIEVEMENTS & STATS
    
    public void UnlockSteamAchievement(AchievementId id) {

        // The achievement API name is "Achievement_" followed by the enum name. Stats are stored
        // at once and again one second later through Invoke.
        if (SteamManager.Initialized) {
            SteamUserStats.SetAchievement("Achievement_" + id.ToString());
            SteamUserStats.StoreStats();
            // Invoke finds the method by name on this component, so SteamStoreStats must keep its
            // name.
            Invoke("SteamStoreStats", 1F);
        }
        else {
            Debug.LogError("SteamManager not initialized!");
        }
    }
    
    private void SteamStoreStats() {
        SteamUserStats.StoreStats();
    }
    
    //--- CARD Management
    
    protected void ResetCards() {
        // Health, popularity and control cards get their use counters cleared. Relations cards
        // also get their count cleared, which AdjustCardCount later keeps in 0..99.
        foreach(AdvisorCard c in healthCards) {
            c.used = false;
            c.totalUses = 0;
            c.lastUseCountBase = 0;
        }
        foreach(AdvisorCard c in popularityCards) {
            c.used = false;
            c.totalUses = 0;
            c.lastUseCountBase = 0;
        }
        foreach(AdvisorCard c in controlCards) {
            c.used = false;
            c.totalUses = 0;
            c.lastUseCountBase = 0;
        }
        foreach(AdvisorCard c in relationsCards) {
            c.used = false;
            c.totalUses = 0;
            c.lastUseCountBase = 0;
            c.count = 0;
        }
    }
    
    /// <summary>
    /// Searches the four card arrays in order (health, popularity, control, relations) and returns
    /// the first card with the id. It logs and returns null when none matches.
    /// </summary>
    public AdvisorCard GetCard(CardID cardID) {
        List<AdvisorCard> allCards = new List<AdvisorCard>();
        foreach(AdvisorCard c in healthCards) {
            allCards.Add(c);
        }
        foreach(AdvisorCard c in popularityCards) {
            allCards.Add(c);
        }
        foreach(AdvisorCard c in controlCards) {
            allCards.Add(c);
        }
        foreach(AdvisorCard c in relationsCards) {
            allCards.Add(c);
        }
        foreach(AdvisorCard c in allCards) {
            if(c.id == cardID) {
                return c;
            }
        }
        
        Debug.Log("could not find card with ID: " + cardID);
        return null;
    }
    
    public bool CanAffordCard(CardID cardID) {
        AdvisorCard card = GetCard(cardID);
        // Affordable means political power would not go below zero after paying; an unknown card
        // is never affordable.
        if(card != null && DataController.get.data.politicalPower - card.cost >= 0) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Does not check affordability itself, so callers are expected to use CanAffordCard first. The
    /// id must match a card, since the cost is read from the card returned by GetCard.
    /// </summary>
    public void UseCard(CardID cardID) {
        AdvisorCard card = GetCard(cardID);
        DataController.get.data.politicalPower -= card.cost;
        
        //---EXTRA TUTORIALS
        
        if(cardID == CardID.IDP_CAMP) {
            // Camp and army cards also show their area tutorials; TutorialController must exist
            // when these two cards are used.
            TutorialController.get.ShowTutorial(TutorialId.Area_IDP);
        }
        if(cardID == CardID.ARMY) {
            TutorialController.get.ShowTutorial(TutorialId.Area_Army);
        }
        
        //---ACHIEVEMENTS
        
        //CURE
        if(cardID == CardID.CHOLERA_MEDS) { 
            // get district
            DistrictID districtID = DataController.get.GetDistrictID(PlayerPrefs.GetString("District"));
            // The cure counter has to run before ApplyCardEffect clears the district's cholera. It
            // only counts when the district actually had an outbreak, and the achievement is
            // unlocked from ten cures on.
            if(districtID == DistrictID.NONE) {
                Debug.LogWarning("didn't locate district to apply card effect in..");
                return;
            }
            District d = GetDistrict(districtID);
        
            //cure outbreak;
            if(d.cholera) {
                data.numTimesCholeraCured++;
                if(data.numTimesCholeraCured >= 10) {
                    UnlockSteamAchievement(AchievementId.CureCholera);
                }
            }
        }
        //DUTCH
        
        else if(cardID == CardID.LEVEE) { 
            // Levee and rainy-day cards only add to their Steam stats here; the matching
            // achievements are unlocked when the stored stats are read back.
            IncrementSteamAchievementStat(AchievementId.TheDutchWay);
           
        }
        //TV STAR
        
        else if(cardID == CardID.SAVING_RAINY_DAY) { 
            IncrementSteamAchievementStat(AchievementId.TVStar);
        }
        
        //APPLY EFFECT
        
        ApplyCardEffect(cardID);
        
        //NUKES
        
        if(cardID == CardID.NUKE) {
            bool noMoreNukes = true;
            
            foreach(Region l in data.regions) {
                if(l.hasNuke) {
                    noMoreNukes = false;
                    break;
                }
            }
        
            if(noMoreNukes) {
                UnlockSteamAchievement(AchievementId.SecureNukes);
            }
        }
    }
    
    /// <summary>
    /// Applies one card to the district named by PlayerPrefs "District" and the region named by
    /// "Area". It then counts the use and recomputes the national averages. An unknown district
    /// returns early with no use counted.
    /// </summary>
    protected void ApplyCardEffect(CardID cardID) {
        // get district
        DistrictID districtID = DataController.get.GetDistrictID(PlayerPrefs.GetString("District"));
        if(districtID == DistrictID.NONE) {
            Debug.LogWarning("didn't locate district to apply card effect in..");
            return;
        }
        District d = GetDistrict(districtID);
        
        // get the region
        string regionName = PlayerPrefs.GetString("Area");
        // If the area name is not recognised, r is null; only the cases that read r directly
        // (cholera, supporter, friend, army, corruption, nuke, tax) depend on it.
        Region r = GetRegion(GetRegionID(regionName));
        
        switch(cardID) {
            case CardID.FOOD_SMALL:
                d.foodStorage += 20;
                AdjustCurrentRegionHealth(3);
            break;
            
            case CardID.FOOD_LARGE:
                d.foodStorage += 50;
                AdjustCurrentRegionHealth(6);
            break;
            
            case CardID.REBUILD_HOUSES:
                // Only has an effect on refugee numbers; camps themselves stay, and region totals
                // are refreshed inside the move.
                MoveRefugeesFromCampsToHomes(d.districtID);
                AdjustCurrentRegionPopularity(10);
                AdjustCurrentRegionHealth(4);
            break;
            
            case CardID.CHOLERA_MEDS:
                
                //cure outbreak;
                d.cholera = false;
                
                //cure region
                bool cholera = false;
                // After curing this district, the region flag stays set only if some other
                // district in the region still has cholera.
                foreach(District i in r.districts) {
                    if(i.cholera) {
                        cholera = true;
                    }
                }
                r.cholera = cholera;
                
                AdjustCurrentRegionHealth(7);
            break;
            
            case CardID.LOGISTICS:
                d.foodStorage += 20;
                // Consumption cannot drop below the district's minFoodConsumption; for example, 25
                // with a minimum of 20 becomes 20, not 15.
                d.foodConsumption = Mathf.Clamp(d.foodConsumption - 10, d.minFoodConsumption, 100000);
                AdjustCurrentRegionHealth(5);
            break;
            
            case CardID.NGO_INVITE:
                d.foodStorage += 20;
                // The integer range 0..5 picks one of six relations with equal odds, with 5
                // falling through to the final else.
                int choice = UnityEngine.Random.Range(0, 6);
                if(choice == 0) {
                    AdjustRelation(ForeignRelationID.FRANCE, -5);
                }
                else if(choice == 1) {
                    AdjustRelation(ForeignRelationID.USA, -5);
                }
                else if(choice == 2) {
                    AdjustRelation(ForeignRelationID.UN, -5);
                }
                else if(choice == 3) {
                    AdjustRelation(ForeignRelationID.UK, -5);
                }
                else if(choice == 4) {
                    AdjustRelation(ForeignRelationID.INDIA, -5);
                }
                else {
                    AdjustRelation(ForeignRelationID.CHINA, -5);
                }
                AdjustCurrentRegionHealth(3);
            break;
            
            case CardID.STORAGE:
                d.foodConsumption = Mathf.Clamp(d.foodConsumption - 5, d.minFoodConsumption, 1000000);
                AdjustCurrentRegionHealth(6);
            break;
            
            case CardID.GUIDED_TOUR:
                if(d.camps > 0) {
                    // Without camps the card still gives its health bonus but moves nobody.
                    MoveRefugeesToCamps(d.districtID);
                }
                AdjustCurrentRegionHealth(3);
            break;
            
            case CardID.LEVEE:
                if(d.population < 500000) {
                    d.floodRisk = Mathf.Clamp(d.floodRisk - 7, 0, 100);
                }
                else {
                    d.floodRisk = Mathf.Clamp(d.floodRisk - 7, 0, 100);
                }
                AdjustCurrentRegionPopularity(3);
            break;
            
            case CardID.FLOOD_WARNING:
                if(d.population < 500000) {
                    d.floodRisk = Mathf.Clamp(d.floodRisk - 16, 0, 100);
                }
                else {
                    d.floodRisk = Mathf.Clamp(d.floodRisk - 16, 0, 100);
                }
                AdjustCurrentRegionPopularity(8);
            break;
            
            case CardID.IDP_CAMP:
                // Adds room for 250000 more people in camps in this district.
                d.camps++;
                // SetCampCapacityLeft counts the new camp.
                SetCampCapacityLeft();
                AdjustCurrentRegionPopularity(3);
            break;
            
            case CardID.LOCAL_SUPPORTER:
                AdjustCurrentRegionPopularity(5);
                AdjustRelation(ForeignRelationID.FRANCE, 5);
                AdjustRelation(ForeignRelationID.UK, 5);
                AdjustRelation(ForeignRelationID.UN, 5);
                AdjustRelation(ForeignRelationID.USA, 5);
                AdjustRelation(ForeignRelationID.CHINA, 5);
                // Unlike the clamped changes on other cards, these reductions can take generation
                // below zero.
                d.politicalPowerGeneration -= 5;
                r.politicalPowerGeneration -= 5;
            break;
            
            case CardID.CHINA_FRIEND:
                d.foodConsumption = Mathf.Clamp(d.foodConsumption - 5, d.minFoodConsumption, 100000);
                AdjustRelation(ForeignRelationID.CHINA, 10);
                AdjustRelation(ForeignRelationID.USA, -10);
                AdjustCurrentRegionPopularity(8);
            break;
            
            case CardID.USA_FRIEND:
                // Generation changes are clamped to 0..100000 on this card, on hitting where it
                // hurts and on the nuke.
                d.politicalPowerGeneration = Mathf.Clamp(d.politicalPowerGeneration + 5, 0, 100000);
                r.politicalPowerGeneration = Mathf.Clamp(r.politicalPowerGeneration + 5, 0, 100000);
                AdjustCurrentRegionControl(-8);
                AdjustCurrentRegionPopularity(5);
            break;
            
            case CardID.SAVING_RAINY_DAY:
                AdjustCurrentRegionPopularity(6);
            break;
            
            case CardID.POP_8:
                AdjustCurrentRegionPopularity(3);    
            break;
            
            case CardID.ARMY:
                // Armies added here are what MoveArmy moves and BattleTick spends in fights with
                // rebels.
                r.armies += 2;
                AdjustCurrentRegionControl(10);
            break;
            
            case CardID.CLEAN_CLOSET:
                AdjustCurrentRegionControl(12);
                AdjustRelation(ForeignRelationID.USA, 5);
                AdjustRelation(ForeignRelationID.CHINA, 5);
                AdjustRelation(ForeignRelationID.UK, 5);
                AdjustRelation(ForeignRelationID.FRANCE, 5);
                AdjustRelation(ForeignRelationID.INDIA, 5);
                AdjustRelation(ForeignRelationID.UN, 5);
            break;
            
            case CardID.LOOTERS:
                AdjustCurrentRegionControl(10);
                AdjustCurrentRegionPopularity(7);
            break;
            
            case CardID.NUKE:
                r.hasNuke = false;
                AdjustCurrentRegionControl(20);
                d.politicalPowerGeneration = Mathf.Clamp(d.politicalPowerGeneration - 10, 0, 100000);
                r.politicalPowerGeneration = Mathf.Clamp(r.politicalPowerGeneration - 10, 0, 100000);
                AdjustRelation(ForeignRelationID.USA, 5);
                AdjustRelation(ForeignRelationID.CHINA, 5);
                AdjustRelation(ForeignRelationID.UK, 5);
                AdjustRelation(ForeignRelationID.FRANCE, 5);
                AdjustRelation(ForeignRelationID.INDIA, 5);
                AdjustRelation(ForeignRelationID.UN, 5);
            break;
            
            case CardID.NUKE_INSPECT:
                AdjustCurrentRegionControl(12);
                AdjustCurrentRegionPopularity(-4);
                AdjustRelation(ForeignRelationID.USA, 10);
                AdjustRelation(ForeignRelationID.CHINA, -10);
            break;
            
            case CardID.TAX:
                AdjustCurrentRegionControl(10);
                d.politicalPowerGeneration += 5;
                r.politicalPowerGeneration += 5;
                AdjustCurrentRegionPopularity(-5);
            break;
            
            case CardID.HIT_WHERE_HURTS:
                d.politicalPowerGeneration = Mathf.Clamp(d.politicalPowerGeneration + 5, 0, 100000);
                r.politicalPowerGeneration = Mathf.Clamp(r.politicalPowerGeneration + 5, 0, 100000);
                AdjustCurrentRegionControl(5);
            break;
            
            case CardID.CORRUPTION:
                // All armies and rebels in the region are removed and added to the running killed
                // tallies, which also feed the national death figure and the pest-control check.
                int armiesKilled = r.armies;
                r.armiesKilled += armiesKilled;
                r.armies = 0;
                int rebelsKilled = r.rebels;
                r.rebelsKilled += rebelsKilled;
                r.rebels = 0;
                AdjustCurrentRegionControl(6);
                AdjustCurrentRegionPopularity(-15);
            break;
            
            //***SPURTS***
            
            case CardID.FR_FOOD_SMALL:
                // Each relations card spends one of its stored copies and then applies the
                // matching base card. The recursive call also counts a use of the base card and
                // recomputes the averages, before this call counts its own use.
                AdjustCardCount(CardID.FR_FOOD_SMALL, -1);
                ApplyCardEffect(CardID.FOOD_SMALL);
            break;
            
            case CardID.FR_FOOD_LARGE:
                AdjustCardCount(CardID.FR_FOOD_LARGE, -1);
                ApplyCardEffect(CardID.FOOD_LARGE);                
            break;
            
            case CardID.FR_IDP_CAMP:
                AdjustCardCount(CardID.FR_IDP_CAMP, -1);
                ApplyCardEffect(CardID.IDP_CAMP);                
            break;
            
            case CardID.FR_FLOOD_WARNING:
                AdjustCardCount(CardID.FR_FLOOD_WARNING, -1);
                ApplyCardEffect(CardID.FLOOD_WARNING);                
            break;
            
            case CardID.FR_LEVEE:
                AdjustCardCount(CardID.FR_LEVEE, -1);
                ApplyCardEffect(CardID.LEVEE);                
            break;
            
            case CardID.FR_CHOLERA_MEDS:
                AdjustCardCount(CardID.FR_CHOLERA_MEDS, -1);
                ApplyCardEffect(CardID.CHOLERA_MEDS);                
            break;
            
            case CardID.FR_STORAGE:
                AdjustCardCount(CardID.FR_STORAGE, -1);
                ApplyCardEffect(CardID.STORAGE);                
            break;
            
            case CardID.FR_8:
                AdjustCardCount(CardID.FR_8, -1);
                ApplyCardEffect(CardID.HIT_WHERE_HURTS);                
            break;
            
            default: // --- NOT HANDLED in this case
            break;
        }
    
        // Counted for every card that reached the switch, including ids with no effect.
        SetCardUsedCount(cardID);
        
        // Region values changed above are rolled into the national health, control and popularity
        // shown to the player.
        UpdateAdvisorValues();
    }
    
    /// <summary>
    /// Only relations cards carry a count; every relations card with the id is adjusted and clamped
    /// to 0..99.
    /// </summary>
    public void AdjustCardCount(CardID cardID, int adjustment) {
        
        for(int i = 0; i < relationsCards.Length; i++) {
            if(relationsCards[i].id == cardID) {
                relationsCards[i].count = Mathf.Clamp(relationsCards[i].count + adjustment, 0, 99);
            }
        }
    }
    
    /// <summary>
    /// The id must match a card, as the counter is read from the card that GetCard returns.
    /// </summary>
    protected void SetCardUsedCount(CardID cardID) {
        AdvisorCard c = GetCard(cardID);
        c.totalUses++;
    }
    
    protected int GetCardUsedCount(CardID cardID) {
        AdvisorCard c = GetCard(cardID);
        return c.totalUses;
    }
    
    /// <summary>
    /// Sets the use total the card must reach: current uses plus the number required. With 4 uses
    /// and 2 required, the target becomes 6.
    /// </summary>
    public void SetCardTarget(CardID cardID, int cardCountRequired) {
        AdvisorCard c = GetCard(cardID);
        c.lastUseCountBase = c.totalUses;
        c.lastUseCountBase += cardCountRequired;
    }
    
    /// <summary>
    /// Returns how many more uses the demand still needs, limited to 0..3. With a target of 6 and 5
    /// uses the result is 1, and any surplus use gives 0.
    /// </summary>
    public int GetCardDemandDifference(DemandType cardDemand) {
        CardID cardID = RelationsController.get.DemandToCard(cardDemand);
        AdvisorCard card = DataController.get.GetCard(cardID);
        
        int uses = card.lastUseCountBase - card.totalUses;
        
        return Mathf.Clamp(uses, 0, 3);
    }
    
    /// <summary>
    /// Cards without a rule here can always be used; the listed cards need the district or region
    /// state their effect relies on.
    /// </summary>
    public bool CardCanBeUsed(AdvisorCard card, Region region, District district) {
        //specific cases where a card cannot be used
        
        if(card.id == CardID.REBUILD_HOUSES) {
            if(!district.flooded) {
                return false;
            }
        }
        else if(card.id == CardID.CHOLERA_MEDS) {
            if(!district.cholera) {
                return false;
            }
        }
        else if(card.id == CardID.LOGISTICS) {
            if(!district.flooded) {
                return false;
            }
        }
        else if(card.id == CardID.GUIDED_TOUR) {
            if(district.refugees == 0) {
                return false;
            }
            // A district without camps has zero space, so the card is refused even when it has
            // refugees.
            int totalCampCapacity = 250000 * district.camps;
            int campSpaceLeft = totalCampCapacity - district.refugeesInCamps;
            if(campSpaceLeft == 0) {
                return false;
            }
        }
        else if(card.id == CardID.FLOOD_WARNING) {
            if(district.flooded) {
                return false;
            }
        }
        else if(card.id == CardID.POP_8) {
            if(!district.flooded) {
                return false;
            }
        }
        else if(card.id == CardID.LOOTERS) {
            if(!district.flooded) {
                return false;
            }
        }
        else if(card.id == CardID.NUKE) {
            if(!region.hasNuke) {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Health changes apply to the region and to each of its districts, each clamped to 0..100. The
    /// region is looked up from the PlayerPrefs "Area" name.
    /// </summary>
    private void AdjustCurrentRegionHealth(int value) {
        // get the region
        string regionName = PlayerPrefs.GetString("Area");
        Region r = GetRegion(GetRegionID(regionName));
        r.health = Mathf.Clamp(r.health + value, 0, 100);
        foreach(District d in r.districts) {
            d.health = Mathf.Clamp(d.health + value, 0, 100);
        }
    }
    /// <summary>
    /// Popularity changes also reach every district, so the district values used by UpdateData move
    /// together with the region.
    /// </summary>
    private void AdjustCurrentRegionPopularity(int value) {
        // get the region
        string regionName = PlayerPrefs.GetString("Area");
        Region r = GetRegion(GetRegionID(regionName));
        r.popularity = Mathf.Clamp(r.popularity + value, 0, 100);
        foreach(District d in r.districts) {
            d.popularity = Mathf.Clamp(d.popularity + value, 0, 100);
        }
    }
    /// <summary>
    /// Control is only kept at region level, which is the value UpdateData reads when it works out
    /// district popularity.
    /// </summary>
    private void AdjustCurrentRegionControl(int value) {
        // get the region
        string regionName = PlayerPrefs.GetString("Area");
        Region r = GetRegion(GetRegionID(regionName));
        r.control = Mathf.Clamp(r.control + value, 0, 100);
    }
    
    //--- DATA
    
    public District GetDistrict(DistrictID id) {
        // Linear search over every district of every region; returns null when the id is not
        // present.
        foreach(Region sector in data.regions) {
            foreach(District d in sector.districts) {
                if(d.districtID == id) {
                    return d;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Must stay the exact inverse of GetDistrictID, since district names round-trip through
    /// PlayerPrefs. An unknown id logs a warning and returns an empty string.
    /// </summary>
    public string GetDistrictName(DistrictID id) {
        switch(id) {
            case DistrictID.KOHISTAN:   return "Kohistan";
            case DistrictID.SWAT:     return "Swat";
            case DistrictID.HARIPUR:   return "Haripur";
            case DistrictID.KHYBER:   return "Khyber";
            case DistrictID.ORAKZAI:    return "Orakzai";
            case DistrictID.SARGODHA:   return "Sargodha";
            case DistrictID.CHINIOT:    return "Chiniot";
            case DistrictID.JHANG:   return "Jhang";
            case DistrictID.MUZA: return "Muzaffargarh";
            case DistrictID.RAHIM: return "Rahim Yar Khan";
            case DistrictID.VEHARI:   return "Vehari";
            case DistrictID.JACOB:   return "Jacobabad";
            case DistrictID.LARKANA:   return "Larkana";
            case DistrictID.KASHMORE:   return "Kashmore";
            case DistrictID.SANGHAR: return "Sanghar";
            case DistrictID.MATIARI: return "Matiari";
            case DistrictID.THATTA:   return "Thatta";
            case DistrictID.SIBI: return "Sibi";
            case DistrictID.DERA:    return "Dera Bugti";
            case DistrictID.JAFAR:     return "Jafarabad";
            case DistrictID.PANJGUR:   return "Panjgur";
            case DistrictID.AWARAN:   return "Awaran";      
            default:
                Debug.LogWarning("could not find district with id: " + id);
                return string.Empty;
        }
    }
    
    /// <summary>
    /// Matches the exact display names, including case and spaces; any other string gives
    /// DistrictID.NONE, which the card code treats as no target.
    /// </summary>
    public DistrictID GetDistrictID(string districtName) {
        switch(districtName) {
            case "Kohistan":    return DistrictID.KOHISTAN;
            case "Swat":        return DistrictID.SWAT;
            case "Haripur":     return DistrictID.HARIPUR;
            case "Khyber":      return DistrictID.KHYBER;
            case "Orakzai":     return DistrictID.ORAKZAI;
            case "Sargodha":    return DistrictID.SARGODHA;
            case "Chiniot":     return DistrictID.CHINIOT;
            case "Jhang":       return DistrictID.JHANG;
            case "Muzaffargarh":    return DistrictID.MUZA;
            case "Rahim Yar Khan":  return DistrictID.RAHIM;
            case "Vehari":      return DistrictID.VEHARI;
            case "Jacobabad":   return DistrictID.JACOB;
            case "Larkana":     return DistrictID.LARKANA;
            case "Kashmore":    return DistrictID.KASHMORE;
            case "Sanghar":     return DistrictID.SANGHAR;
            case "Matiari":     return DistrictID.MATIARI;
            case "Thatta":      return DistrictID.THATTA;
            case "Sibi":        return DistrictID.SIBI;
            case "Dera Bugti":  return DistrictID.DERA;
            case "Jafarabad":   return DistrictID.JAFAR;
            case "Panjgur":     return DistrictID.PANJGUR;
            case "Awaran":      return DistrictID.AWARAN;
            default:            return DistrictID.NONE;
        }
    }
    
    /// <summary>
    /// Returns the first relation with the id, or logs and returns null.
    /// </summary>
    public ForeignRelation GetForeignRelation(ForeignRelationID id) {
        foreach(ForeignRelation fr in data.relations) {
            if(fr.relationID == id) {
                return fr;
            }
        }
        
        Debug.LogWarning("did not find a foreign relation with id: " + id);
        return null;
    }
    
    /// <summary>
    /// Clamps the relation to 0..100, then counts relations at 85 or above. Four or more unlock the
    /// friend achievement, on every call while that holds.
    /// </summary>
    public void AdjustRelation(ForeignRelationID id, int change) {
        ForeignRelation fr = GetForeignRelation(id);
        fr.relation = Mathf.Clamp(fr.relation + change, 0, 100);
        
        int friendCount = 0;
        foreach(ForeignRelation relation in DataController.get.data.relations) {
            if(relation.relation >= 85) {
                friendCount++;
            }
        }
        
        if(friendCount >= 4) {
            UnlockSteamAchievement(AchievementId.Friend);
        }
    }
    
    /// <summary>
    /// Stops at the first relation whose demand is fulfilled, shows the plea tutorial and returns
    /// true.
    /// </summary>
    public bool AnyFRDemandsFulfilled() {
        foreach(ForeignRelation fr in data.relations) {
            if(RelationsController.get.DemandFulfilled(fr)) {
                TutorialController.get.ShowTutorial(TutorialId.ForeignRelations_Plea);
                return true; 
            }
        }
        return false;
    }
    
    //newspaper history
    public NewspaperArticle GetArticleInHistory(int round, int articleNum) {
        // Round numbers start at 1. Article 1 of round 1 is index 0, and any other articleNum
        // gives the second article of the pair, index 1.
        int index = round-1;
       
        return (articleNum == 1) ? articleHistory[index * 2] : articleHistory[(index * 2) + 1];
    }
    
    /// <summary>
    /// Replaces the list, so previous rounds' articles are no longer reachable through
    /// GetArticleInHistory.
    /// </summary>
    public void ResetNewspaper() {
        articleHistory = new List<NewspaperArticle>();
    }
    
    /// <summary>
    /// The round argument is not used for placement; articles are appended, so rounds must be saved
    /// in order for the index math in GetArticleInHistory to hold.
    /// </summary>
    public void SaveNewspaper(int round, NewspaperArticle article1, NewspaperArticle article2) {
        articleHistory.Add(article1);
        articleHistory.Add(article2);
    }
    
    /// <summary>
    /// Any round after the first has an earlier one to show.
    /// </summary>
    public bool HasPreviousHistory(int currentShownRound) {
        if(currentShownRound > 1) {
            return true;
        }
        return false;
    }
    public bool HasNextHistory(int currentShownRound) {
        // A next round exists when its pair is stored. Showing round 2 with 6 articles gives 3 × 2
        // = 6 ≤ 6, so round 3 can be shown.
        if((currentShownRound + 1) * 2 <= articleHistory.Count) {
            return true;
        }
        return false;
    }
    
    
    //regions
    public Region GetRegion(RegionID id) {
        // Returns the first region with the id, or logs and returns null; RegionID.NONE always
        // ends here.
        foreach(Region r in data.regions) {
            if(r.regionID == id) {
                return r;
            }
        }
        
        Debug.LogWarning("Did not find a region in your data with id: " + id);
        return null;
    }
    
    /// <summary>
    /// Inverse of GetRegionName; the names must match the PlayerPrefs "Area" strings exactly or
    /// card effects on the region are lost.
    /// </summary>
    public RegionID GetRegionID(string name) {
        switch(name) {
            case "Khyber Pakhtunkhwa":       return RegionID.KHYBER;
            case "F.A.T.A.":       return RegionID.FATA;
            case "North Punjab":        return RegionID.PUNJABNORTH;
            case "South Punjab":        return RegionID.PUNJABSOUTH;
            case "North East Balochistan":       return RegionID.NORTHBALO;
            case "South West Balochistan":       return RegionID.SOUTHBALO;
            case "North Sindh":        return RegionID.NORTHSINDH;
            case "South Sindh":        return RegionID.SOUTHSINDH;
            default:
                Debug.LogWarning("could not find a valid region id with the name: " + name);
                return RegionID.NONE;
        }
    }
    
    /// <summary>
    /// Unlike GetRegionID, an unknown id returns an empty string without a warning.
    /// </summary>
    public string GetRegionName(RegionID id) {
        switch(id) {
            case RegionID.KHYBER:       return "Khyber Pakhtunkhwa";
            case RegionID.FATA:       return "F.A.T.A.";
            case RegionID.PUNJABNORTH:        return "North Punjab";
            case RegionID.PUNJABSOUTH:        return "South Punjab";
            case RegionID.NORTHBALO:       return "North East Balochistan";
            case RegionID.SOUTHBALO:       return "South West Balochistan";
            case RegionID.NORTHSINDH:        return "North Sindh";
            case RegionID.SOUTHSINDH:        return "South Sindh";
            default:
                return string.Empty;
        }
    }
    
    /// <summary>
    /// Moving one army costs 10 political power and shifts 10 control from the source to the
    /// destination. It returns false, changing nothing, when the regions are the same, the source
    /// has no army, power is short or there is no destination.
    /// </summary>
    public bool MoveArmy(RegionID sourceRegion, RegionID destinationRegion) {
        Region source = GetRegion(sourceRegion);
        Region destination = GetRegion(destinationRegion);
        
        if(sourceRegion == destinationRegion) {
            return false;
        }
        
        //determine if enough armies/power to move
        if(source.armies <= 0) {
            Debug.Log("no armies in region " + sourceRegion + "!");
            return false; 
        }
        
        if(data.politicalPower - 10 < 0) {
            Debug.Log("not enough political power to complete move!");
            return false;
        }
        
        if(destinationRegion == RegionID.NONE) {
            return false;
        }
        
        // Control is changed here without clamping, unlike the 0..100 clamps used by the card
        // effects.
        data.politicalPower -= 10;
        source.armies--;
        source.control -= 10;
        destination.armies++;
        destination.control += 10;
        return true;
    }
    
    /// <summary>
    /// One battle step: every region holding both armies and rebels loses one of each and is marked
    /// as fighting, and all other regions are marked as not fighting. Returns true while any region
    /// fought in this step.
    /// </summary>
    public bool BattleTick() {
        bool battleStill = false;
        foreach(Region sector in data.regions) {
            if(sector.armies > 0 && sector.rebels > 0) {
                battleStill = true;
                SetFighting(sector.regionID, true);
                
                    //armies lose battle
                    if(sector.armies > 0) {
                        sector.armies--;
                        sector.armiesKilled++;
                    }
                
                    //rebels lose battle
                    if(sector.rebels > 0) {
                        sector.rebels--;
                        sector.rebelsKilled++;
                    }
            }
            else {
                SetFighting(sector.regionID, false);
            }
        }

        // The kill total is summed over all regions and includes rebels removed by the corruption
        // card. From 20 kills on, every tick unlocks the pest-control achievement again.
        int rebelsKilled = 0;
        foreach(Region sector in data.regions) {
            rebelsKilled += sector.rebelsKilled;
        }
        if(rebelsKilled >= 20) {
            UnlockSteamAchievement(AchievementId.PestControl);
        }
        
        return battleStill;
    }
    

    /// <summary>
    /// Per-region fighting flags, written only through SetFighting during BattleTick.
    /// </summary>
    public bool khyberFighting;
    public bool fataFighting;
    public bool punjabNorthFighting;
    public bool punjabSouthFighting;
    public bool northBaloFighting;
    public bool southBaloFighting;
    public bool northSindhFighting;
    public bool southSindhFighting;
    
    /// <summary>
    /// Maps a region id to its flag; an id without a flag only logs a warning.
    /// </summary>
    protected void SetFighting(RegionID regionID, bool fighting) {
        switch(regionID) {
            case RegionID.KHYBER:         khyberFighting = fighting;
                break;
            case RegionID.FATA:         fataFighting = fighting;
                break;
            case RegionID.PUNJABNORTH:         punjabNorthFighting = fighting;
                break;
            case RegionID.PUNJABSOUTH:         punjabSouthFighting = fighting;
                break;
            case RegionID.NORTHSINDH:       northSindhFighting = fighting;
                break;
            case RegionID.SOUTHSINDH:       southSindhFighting = fighting;
                break;
            case RegionID.NORTHBALO:        northBaloFighting = fighting;
                break;
            case RegionID.SOUTHBALO:        southBaloFighting = fighting;
                break;
            default:
                Debug.LogWarning("unhandled region: " + regionID);
                break;
        }
    }
    
    //--- Steamworks
    bool initComplete = false;
    
    /// <summary>
    /// Local copies of three Steam stats. They are incremented locally, written to Steam, then
    /// overwritten when the stats are read back.
    /// </summary>
    int steamElectedCount = 0;
    int steamLeveeCount = 0;
    int tvAppearanceCount = 0;
    
    // Callbacks
    private Callback<UserStatsReceived_t> userStatsReceived;
    /// <summary>
    /// Kept in fields so the callback registrations stay referenced for the life of this
    /// controller.
    /// </summary>
    private Callback<UserStatsStored_t> userStatsStored;
    
    /// <summary>
    /// Does nothing without an initialized Steam client. The callbacks are registered once, guarded
    /// by initComplete, and then the current stats are requested.
    /// </summary>
    private void LoadSteamData() {
        if(!SteamManager.Initialized) {
            return;
        }
        
        if(!initComplete) {
            userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            initComplete = true;
        }
        
        ReadSteamStats();
    }
    
    /// <summary>
    /// The answer arrives later through OnUserStatsReceived, not as a return value.
    /// </summary>
    private void ReadSteamStats() {
        SteamUserStats.RequestCurrentStats();
    }
    
    /// <summary>
    /// Copies the three stored stats into the local counters and checks the count achievements
    /// against them.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
        SteamUserStats.GetStat("Card_Levee_Count", out steamLeveeCount);
        SteamUserStats.GetStat("Card_TVAppearance_Count", out tvAppearanceCount);
        SteamUserStats.GetStat("Elected_Count", out steamElectedCount);
        
        CheckForStatAchievements();
    }
    
    /// <summary>
    /// After each store, the stats are read again, so the received callback rechecks achievements
    /// with the stored values.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback) {
        ReadSteamStats();
    }
    
    /// <summary>
    /// Adds one to the matching local counter (clamped to 0..1000) and writes it to Steam. The
    /// write is stored a second later, which starts the store, read and check cycle. Ids without a
    /// stat are ignored.
    /// </summary>
    public void IncrementSteamAchievementStat(AchievementId id) {
        
        string key = string.Empty;
        int amount = 0;
        
        switch(id) {
            case AchievementId.TheDutchWay: key = "Card_Levee_Count"; steamLeveeCount = Mathf.Clamp(steamLeveeCount + 1, 0, 1000); amount = steamLeveeCount;
                break;
            
            case AchievementId.TVStar: key = "Card_TVAppearance_Count"; tvAppearanceCount = Mathf.Clamp(tvAppearanceCount + 1, 0, 1000); amount = tvAppearanceCount;
                break;
            
            case AchievementId.MrPresident: key = "Elected_Count"; steamElectedCount = Mathf.Clamp(steamElectedCount + 1, 0, 1000); amount = steamElectedCount;
                break;
                
            default:
                break;
        }
        
        if(!string.IsNullOrEmpty(key)) {
            SteamUserStats.SetStat(key, amount);
            // Invoke finds the method by name, so Store must keep its name.
            Invoke("Store", 1F);
        }
    }

    private void Store() {
        SteamUserStats.StoreStats();
    }
    
    /// <summary>
    /// Unlocks by stored counts: 500 levees, 50 TV appearances or 5 elections. It runs after each
    /// read, so reached achievements are unlocked again each time.
    /// </summary>
    private void CheckForStatAchievements() {
        if(steamLeveeCount >= 500) {
            UnlockSteamAchievement(AchievementId.TheDutchWay);
        }
        
        if(tvAppearanceCount >= 50) {
            UnlockSteamAchievement(AchievementId.TVStar);
        }
        
        if(steamElectedCount >= 5) {
            UnlockSteamAchievement(AchievementId.MrPresident);
        }
    }
}
