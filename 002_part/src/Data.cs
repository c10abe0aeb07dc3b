/*
 * Builds the starting game state: political power of 500, four advisors at zero, six foreign
 * relations with preset values, and eight regions whose districts and stats are created by Region.
 * The constructor fills the regions first because SetAreaData reads them. SetAreaData then folds
 * the regions into population-weighted national health, control and popularity.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data{
	public int politicalPower = 0;
	public int health = 0;
	public int popularity = 0;
	public int control = 0;
	public int refugees = 0;
	public int rebelsKilled = 0;
	public int deathToll = 0;
	public int numPleasFulfilled = 0;
	public int numTimesCholeraCured = 0;
	
	public List<Advisor> advisors = new List<Advisor>();
	public List<ForeignRelation> relations = new List<ForeignRelation>();
	public List<Region> regions = new List<Region>();		
	
	// Initial state
	public Data(){
		// Initialize political power
		politicalPower = 500;		
		
		// Initialize advisors
		advisors = new List<Advisor>();
		advisors.Add(new Advisor(AdvisorID.HEALTH, 0));
		advisors.Add(new Advisor(AdvisorID.POPULARITY, 0));
		advisors.Add(new Advisor(AdvisorID.CONTROL, 0));
		advisors.Add(new Advisor(AdvisorID.FOREIGNRELATIONS, 0));
		
		// Initialize relations
		relations = new List<ForeignRelation>();
		// ForeignRelation.status reads these values as Low below 30, Medium below 70 and High
		// otherwise. So INDIA at 30 starts Medium, UN at 65 is Medium and CHINA at 75 is High.
		relations.Add(new ForeignRelation(ForeignRelationID.UN, 65));
		relations.Add(new ForeignRelation(ForeignRelationID.FRANCE, 60));
		relations.Add(new ForeignRelation(ForeignRelationID.UK, 50));
		relations.Add(new ForeignRelation(ForeignRelationID.USA, 50));
		relations.Add(new ForeignRelation(ForeignRelationID.CHINA, 75));
		relations.Add(new ForeignRelation(ForeignRelationID.INDIA, 30));
	
		// Create regions and their districts
		regions = new List<Region>();
		// Each Region constructor creates its districts and computes its own population, health,
		// control and popularity, so these values are ready when SetAreaData runs below.
		regions.Add(new Region(RegionID.KHYBER));
		regions.Add(new Region(RegionID.FATA));
		regions.Add(new Region(RegionID.PUNJABNORTH));
		regions.Add(new Region(RegionID.PUNJABSOUTH));
		regions.Add(new Region(RegionID.NORTHBALO));
		regions.Add(new Region(RegionID.SOUTHBALO));
		regions.Add(new Region(RegionID.NORTHSINDH));
		regions.Add(new Region(RegionID.SOUTHSINDH));
		
		// Calculate the starting stats based on all regions
		SetAreaData();
	}
	
	// Iterate over the regions to set applicable player health, control and popularity starting values
	protected void SetAreaData(){
		// Sums each region's share as population times percentage over 100, rounded to whole
		// people, then turns the total back into a percentage of the whole population. Example: a
		// region of 2,465,000 at health 50 adds 1,232,500; with every region at 50 the result is
		// 50.
		int totalPopulation = 0;
		int totalHealth = 0;
		int totalControl = 0;
		int totalPopularity = 0;
		
		foreach(Region region in this.regions){
			totalPopulation += region.population;
			totalHealth += Mathf.RoundToInt((region.population * region.health) / 100.00f);
			totalControl += Mathf.RoundToInt((region.population * region.control) / 100.00f);
			totalPopularity += Mathf.RoundToInt((region.population * region.popularity) / 100.00f);
		}
		
		// Multiplying by 100.00f before dividing keeps the float division, so the percentage is
		// rounded rather than truncated toward zero.
		this.health = Mathf.RoundToInt((totalHealth * 100.00f) / totalPopulation);
		this.control = Mathf.RoundToInt((totalControl * 100.00f) / totalPopulation);
		this.popularity = Mathf.RoundToInt((totalPopularity * 100.00f) / totalPopulation);
	}
}
