using UnityEngine;
//Forever DriftClub query script
//Script to manage all querys related for Car Colors

public class QueryCarcolors : MonoBehaviour {

	//Reference to DB manager
	public SimpleSQL.SimpleSQLManager dbManager;
	
	
	
	
	//Car Colors management
	public  System.Collections.Generic.List<Carcolors> getColorsOfCar(int carId){
		
		// Returns every colour row whose carid matches.
		System.Collections.Generic.List<Carcolors> carColors = dbManager.Query<Carcolors>("SELECT * FROM carcolors WHERE carid  = ?",carId);
		return carColors;
	}
	
	

}
