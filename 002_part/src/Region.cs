using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Eight main regions within the game with as many districts as possible without
/// going over the 10 road dice movement that the player has. Stores all data related
/// to the districts and region statistics relative to the districts.
/// </summary>
public class Region{
	/// <summary>
	/// Aggregates its districts' stats. Values are computed once from the district list at
	/// construction.
	/// </summary>
	public RegionID regionID;
	
	public int health;
	public int control;
	public int foodNWater;
	public int population;
	public int popularity = 0;
	public int camps = 0;
	public int campCapacityLeft = 0;
	public int politicalPower;
	public int politicalPowerGeneration;
	public int safetyLevel;
	public int floodRisk;
	public int armies;
	public int rebels;
	public int rebelSpawnChance;
	public int numBattles;
	public int armiesKilled;
	public int rebelsKilled;
	public bool cholera; 
	
	// Hidden stat information:
	public int deathToll;
	public int refugees;
	public int refugeesInCamps; // How many refugees are in the camp, set when spawn camps
	public int homesDestroyed;
	public bool hasNuke; // whether the region has a  nuke or not
	
	// List of districts within the region.
	public List<District> districts = new List<District>();
	
	// Initial starting constructor call, assign the amount of districts in each
	// region.
	public Region(RegionID id){		
		this.regionID = id;
		// Districts must be added before SetStartingData, because every aggregate below reads this
		// list.
		this.districts = new List<District>();
		switch(id){
		case RegionID.KHYBER:
			districts.Add(new District(DistrictID.KOHISTAN));
			districts.Add(new District(DistrictID.SWAT));
			districts.Add(new District(DistrictID.HARIPUR));
			break;
		case RegionID.FATA:
			districts.Add(new District(DistrictID.KHYBER));
			districts.Add(new District(DistrictID.ORAKZAI));
			break;
		case RegionID.PUNJABNORTH:
			districts.Add(new District(DistrictID.SARGODHA));
			districts.Add(new District(DistrictID.CHINIOT));
			districts.Add(new District(DistrictID.JHANG));
			break;
		case RegionID.PUNJABSOUTH:
			districts.Add(new District(DistrictID.MUZA));
			districts.Add(new District(DistrictID.RAHIM));
			districts.Add(new District(DistrictID.VEHARI));
			break;
		case RegionID.NORTHSINDH:
			districts.Add(new District(DistrictID.JACOB));
			districts.Add(new District(DistrictID.LARKANA));
			districts.Add(new District(DistrictID.KASHMORE));
			break;
		case RegionID.SOUTHSINDH:
			districts.Add(new District(DistrictID.SANGHAR));
			districts.Add(new District(DistrictID.MATIARI));
			districts.Add(new District(DistrictID.THATTA));
			break;
		case RegionID.NORTHBALO:
			districts.Add(new District(DistrictID.SIBI));
			districts.Add(new District(DistrictID.DERA));
			districts.Add(new District(DistrictID.JAFAR));
			break;
		case RegionID.SOUTHBALO:
			districts.Add(new District(DistrictID.PANJGUR));
			districts.Add(new District(DistrictID.AWARAN));
			break;
		default:
			// An unhandled ID leaves the list empty, and the flood-risk average in SetStartingData
			// would then divide by zero.
			Debug.LogWarning("unhandled region: "+id);
			break;
		}
		
		this.SetStartingData();
	}
	
	// a flooded flag that is used to get spread of flooding across the nation easily
	public bool isFlooded{
		get{
			// True as soon as any one district is flooded.
			foreach(District district in this.districts){
				if(district.flooded == true){
					return true;
				}
			}
			return false;
		}
	}
	
	// Initial set up for most of the integral "hard-coded" values regarding region's stats.
	protected void SetStartingData(){
		// Set the base starting values
		// Can we nuke here or not.
		switch(this.regionID){
		// Only FATA and NORTHSINDH start without a nuke.
		case RegionID.KHYBER:
			this.hasNuke = true;
			break;
		case RegionID.FATA:
			this.hasNuke = false;
			break;
		case RegionID.PUNJABNORTH:
			this.hasNuke = true;
			break;
		case RegionID.PUNJABSOUTH:
			this.hasNuke = true;
			break;
		case RegionID.NORTHSINDH:
			this.hasNuke = false;
			break;
		case RegionID.SOUTHSINDH:
			this.hasNuke = true;
			break;
		case RegionID.NORTHBALO:
			this.hasNuke = true;
			break;
		case RegionID.SOUTHBALO:
			this.hasNuke = true;
			break;
		default:
			Debug.LogWarning("unhandled region: "+this.regionID);
			break;
		}
		
		// Work out the data for each region.
		// Start off with population count
		this.population = 0;
		int totalFloodRisk = 0;
		foreach(District district in this.districts){
			this.population += district.population;
			totalFloodRisk += district.floodRisk;
		}
		// flood risk
		this.floodRisk = totalFloodRisk / this.districts.Count;
		
		// Every region starts with 10 political power, whatever its districts are.
		this.politicalPower = 10;
		
		// Set the political power generation count from districts 
		this.SetPoliticalPowerGeneration();
		// Set health based on districts
		this.SetHealth();
		// Set CHOLERA
		this.SetCholera();
		// Set up food based on districts
		this.SetFoodStorage();
		// Set popularity based on districts
		this.SetPopularity();
		
		// Set the number of refugees within the region
		this.SetNumRefugees();
		// set up camps
		this.SetCampCapacity();
		// Set regional control
		this.SetControl();
		
		// Finally set the relative armies and rebels
		this.SetArmiesAndRebels();
	}
	
	// Go over each district within the region to get the total poltical power generation
	// The higher the total the faster the generation of points
	protected void SetPoliticalPowerGeneration(){
		// A plain sum, not an average. KHYBER gives 15 + 10 + 10 = 35, and ORAKZAI contributes 0.
		int totalPGeneration = 0;
		foreach(District district in this.districts){
			totalPGeneration += district.politicalPowerGeneration;
		}
		this.politicalPowerGeneration = totalPGeneration;
	}
	
	// Go over each district within the region to get the average health count across the whole
	// region
	protected void SetHealth(){
		// Population-weighted mean, with integer division that truncates. The largest region holds
		// about 7.4 million people, and 7.4 million * 100 still fits in an int.
		int totalPopulation = 0;
		int totalHealth = 0;
		foreach(District district in this.districts){
			totalPopulation += district.population;
			totalHealth += (district.population * district.health);
		}
		// avoid dividing by zero
		if(totalPopulation > 0){
			this.health = totalHealth / totalPopulation;
		}
	}
	
	// Go over each district within the region to see if any of them have developed cholera
	protected void SetCholera(){
		foreach(District district in this.districts){
			// The region is flagged if any single district has cholera.
			if(district.cholera == true){
				this.cholera = true;
				return;
			}
		}
		this.cholera = false;
	}
	
	// This function sets the total food storage of the region
	public void SetFoodStorage(){
		int totalFood = 0;
		foreach(District district in this.districts){
			totalFood += district.foodStorage;
		}
		// Sum of district storage widths, not an average. PUNJABSOUTH gives 320 + 450 + 45 = 815.
		this.foodNWater = totalFood;
	}
	// Go over each district within the region to get the average popularity count across the whole region
	protected void SetPopularity(){
		int totalPopulation = 0;
		int totalPopularity = 0;
		foreach(District district in this.districts){
			totalPopulation += district.population;
			totalPopularity += (district.population * district.popularity);
		}
		// Same weighting as SetHealth. An empty region leaves popularity at its initializer of 0.
		if(totalPopulation > 0){
			this.popularity = totalPopularity / totalPopulation;
		}
	}
	
	// Reset the flood risk of the region
	protected void SetFloodRisk(){
		this.floodRisk = 0;
	}
	
	// Get the total amount of refugees in the district for a region total
	protected void SetNumRefugees(){
		// Districts start with 0 refugees, so this is 0 at construction.
		int numRefugees = 0;
		foreach(District district in this.districts){
			numRefugees += district.refugees;
		}
		this.refugees = numRefugees;
	}
	
	// Reset the amount of camp capacity left for a region
	protected void SetCampCapacity(){
		this.campCapacityLeft = 0;
	}
	
	// Set the starting control level within the region
	protected void SetControl(){
		this.control = 50;
	}
	
	// Set the data on armies and rebels within the region
	protected void SetArmiesAndRebels(){
		this.armies = 0;
		this.rebels = 0;
	}
}
