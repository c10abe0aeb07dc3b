/*
 * Holds one district's starting figures and its changing state. The constructor stores the ID and
 * calls SetStartingData. Its switch fills population, flood risk and round, food storage and
 * consumption, and political power generation for that ID, then resets the state values. Region
 * builds its districts this way and sums or averages these fields into region totals.
 */
using UnityEngine;
/// <summary>
/// District contains all the applicable data that is needed to represent a
/// single district within the game.
/// </summary>
public class District{
	public DistrictID districtID;
	public int population; // Population
	public int health; // Average health of population
	public int popularity; // Average popularity of population
	public int basePopularity; // Base popularity rating (without any modifiers)
	public int deathToll;
	public int refugees;
	public int foodStorage; // Storage width (differs per district)
	public int foodConsumption; // in % rounded up from p(population size / storage width)
	public int minFoodConsumption; // at least enough to not die, in % rounded up from p(population size / storage width)
	/// <summary>
	/// Region adds these per region; for example, KOHISTAN, SWAT and HARIPUR give 15 + 10 + 10 =
	/// 35.
	/// </summary>
	public int politicalPowerGeneration;
	/// <summary>
	/// Region averages this with integer division: KOHISTAN, SWAT and HARIPUR give 32 + 20 + 37 =
	/// 89, and 89 / 3 = 29.
	/// </summary>
	public int floodRisk;
	public int camps; // max number of camps at any one time
	public int refugeesInCamps; // How many refugees are in the camp, set when spawn camps
	public bool cholera; // Has cholera started or not
	public bool flooded; // Has there been a flood
	public int expectedFloodRound; // The round on there is a scheduled flood {-1 for regions without floods}
	
	public District(DistrictID id){
		this.districtID = id;
		this.SetStartingData();
	}
	
	/// <summary>
	/// An ID that matches no case keeps C# defaults of 0 for every numeric field in the switch.
	/// That includes expectedFloodRound, which then reads 0 rather than -1.
	/// </summary>
	protected void SetStartingData(){		
		switch(this.districtID){
		case(DistrictID.KOHISTAN):
			this.expectedFloodRound = 1;
			// Region sums district populations: the KHYBER region gets 475,000 + 1,300,000 +
			// 690,000 = 2,465,000.
			this.population = 475000;
			this.floodRisk = 32;
			// Region.SetFoodStorage adds these into foodNWater, so the KHYBER region starts with
			// 55 + 100 + 50 = 205.
			this.foodStorage = 55;
			this.politicalPowerGeneration = 15;
			// The minimum is about half the normal consumption across the cases, for example 15
			// against 8 for KASHMORE.
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.SWAT):
			this.expectedFloodRound = 2;
			this.population = 1300000;
			this.floodRisk = 20;
			this.foodStorage = 100;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 30;
			this.minFoodConsumption = 15;
			break;
		case(DistrictID.HARIPUR):
			this.expectedFloodRound = 3;
			this.population = 690000;
			this.floodRisk = 37;
			this.foodStorage = 50;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		// This DistrictID.KHYBER is separate from RegionID.KHYBER: Region places this district in
		// the FATA region, not in the region of the same name.
		case(DistrictID.KHYBER):
			// -1 always comes with floodRisk 0. The four such districts make up the whole of FATA
			// and SOUTHBALO, so those regions average to a flood risk of 0.
			this.expectedFloodRound = -1;
			this.population = 550000;
			this.floodRisk = 0;
			this.foodStorage = 25;
			this.politicalPowerGeneration = 5;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.ORAKZAI):
			this.expectedFloodRound = -1;
			this.population = 225000;
			this.floodRisk = 0;
			this.foodStorage = 35;
			// With 0 here, the FATA region's political power generation is 5 from KHYBER alone.
			this.politicalPowerGeneration = 0;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.SARGODHA):
			this.expectedFloodRound = 3;
			this.population = 2700000;
			this.floodRisk = 41;
			this.foodStorage = 275;
			this.politicalPowerGeneration = 15;
			this.foodConsumption = 50;
			this.minFoodConsumption = 25;
			break;
		case(DistrictID.CHINIOT):
			this.expectedFloodRound = 4;
			this.population = 970000;
			this.floodRisk = 15;
			this.foodStorage = 180;
			this.politicalPowerGeneration = 15;
			this.foodConsumption = 20;
			this.minFoodConsumption = 10;
			break;
		case(DistrictID.JHANG):
			this.expectedFloodRound = 5;
			this.population = 2800000;
			this.floodRisk = 22;
			this.foodStorage = 400;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 50;
			this.minFoodConsumption = 25;
			break;
		case(DistrictID.MUZA):
			this.expectedFloodRound = 5;
			this.population = 2600000;
			this.floodRisk = 28;
			this.foodStorage = 320;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 50;
			this.minFoodConsumption = 25;
			break;
		case(DistrictID.RAHIM):
			this.expectedFloodRound = 6;
			this.population = 3100000;
			this.floodRisk = 18;
			this.foodStorage = 450;
			this.politicalPowerGeneration = 15;
			this.foodConsumption = 60;
			this.minFoodConsumption = 30;
			break;
		case(DistrictID.VEHARI):
			this.expectedFloodRound = 6;
			this.population = 340000;
			this.floodRisk = 27;
			this.foodStorage = 45;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.JACOB):
			this.expectedFloodRound = 7;
			this.population = 1400000;
			this.floodRisk = 20;
			this.foodStorage = 100;
			this.politicalPowerGeneration = 5;
			this.foodConsumption = 30;
			this.minFoodConsumption = 15;
			break;
		case(DistrictID.LARKANA):
			this.expectedFloodRound = 8;
			this.population = 1900000;
			this.floodRisk = 12;
			this.foodStorage = 170;
			this.politicalPowerGeneration = 5;
			this.foodConsumption = 40;
			this.minFoodConsumption = 20;
			break;
		case(DistrictID.KASHMORE):
			this.expectedFloodRound = 8;
			this.population = 660000;
			this.floodRisk = 22;
			this.foodStorage = 55;
			this.politicalPowerGeneration = 5;
			this.foodConsumption = 15;
			this.minFoodConsumption = 8;
			break;
		case(DistrictID.SANGHAR):
			this.expectedFloodRound = 9;
			this.population = 1400000;
			this.floodRisk = 46;
			this.foodStorage = 150;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 25;
			this.minFoodConsumption = 12;
			break;
		case(DistrictID.MATIARI):
			this.expectedFloodRound = 10;
			this.population = 500000;
			this.floodRisk = 21;
			this.foodStorage = 80;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.THATTA):
			this.expectedFloodRound = 11;
			this.population = 1100000;
			this.floodRisk = 49;
			this.foodStorage = 100;
			this.politicalPowerGeneration = 15;
			this.foodConsumption = 20;
			this.minFoodConsumption = 10;
			break;
		// Cases are not in round order; SIBI and DERA share round 5 with JHANG and MUZA.
		case(DistrictID.SIBI):
			this.expectedFloodRound = 5;
			this.population = 180000;
			this.floodRisk = 40;
			this.foodStorage = 95;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 5;
			this.minFoodConsumption = 2;
			break;
		case(DistrictID.DERA):
			this.expectedFloodRound = 5;
			this.population = 180000;
			this.floodRisk = 20;
			this.foodStorage = 45;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 5;
			this.minFoodConsumption = 2;
			break;
		case(DistrictID.JAFAR):
			this.expectedFloodRound = 6;
			this.population = 430000;
			this.floodRisk = 9;
			this.foodStorage = 60;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 10;
			this.minFoodConsumption = 5;
			break;
		case(DistrictID.PANJGUR):
			this.expectedFloodRound = -1;
			this.population = 230000;
			this.floodRisk = 0;
			this.foodStorage = 25;
			this.politicalPowerGeneration = 10;
			this.foodConsumption = 5;
			this.minFoodConsumption = 2;
			break;
		case(DistrictID.AWARAN):
			this.expectedFloodRound = -1;
			this.population = 120000;
			this.floodRisk = 0;
			this.foodStorage = 25;
			this.politicalPowerGeneration = 5;
			this.foodConsumption = 5;
			this.minFoodConsumption = 2;
			break;
		}
		// state data
		this.health = 50;
		// These state values run after the switch for every ID, matched or not. Because every
		// district starts at 50 health and popularity, Region's population-weighted averages start
		// at 50 too, and so do Data's national figures built from them.
		this.popularity = 50;
		this.refugees = 0;
		this.camps = 0;
		// Region.SetCholera reads this flag, so every region starts with cholera false.
		this.cholera = false;
	}
	
	protected void SetFoodConsumption(){
		
	}
	protected void SetFloodDate(){
		
	}
}
