/*
 * Holds one car's record: id, tag, active and purchased as ints, top speed, power, rpm, tire type,
 * brand, model and unlock cost.
 */
using UnityEngine;

public class CarsTags {

	public int idcar { get; set; }
	
	public string cartag { get; set; }
	
	
	public int active { get;set;}
	
	public int purchased { get;set;}
	
	public int topspeed { get; set; }
	
	public int power { get; set;}

	
	public int rpm { get; set; }
	
	public string tiretype { get; set; }
	
	public string brand { get; set; }
	
	public string model { get; set; }
	
	public int moneyToUnlock { get; set;}

}
