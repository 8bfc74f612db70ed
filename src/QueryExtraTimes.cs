using UnityEngine;
using SimpleSQL;

public class QueryExtraTimes : MonoBehaviour {
	
	public SimpleSQLManager dbManager;
	
	//To show our query text
	public GUIText outputText;
	
	//So we can update and save our changes to the field of the record
	public ExtraTimes extraTimeDataInfo;
	
	
	public float getExtratime(int carId,int trackId,int checkpoint)
	{
		// Ids are clamped to 1..3 because extra_times holds rows only for three cars and three
		// tracks; 0 maps to 1, anything above 3 to 3.
		if(trackId==0){trackId=1;}
		if(carId==0){carId=1;}
		if(trackId>3){trackId=3;}
		if(carId>3){carId=3;}

		bool hasFound;
		ExtraTimes extraTime=dbManager.QueryFirstRecord<ExtraTimes>(out hasFound,"SELECT * from extra_times where idcar = ? and idtrack = ? and checkpoint = ?",carId,trackId,checkpoint);
		// A checkpoint with no row gives no extra time.
		return hasFound ? extraTime.time : 0f;
		
	}
}//class
