using UnityEngine;
//To access the SimpleSql classes
using SimpleSQL;

public class QueryConfig : MonoBehaviour {

	//To use the manager in the inspector
	public SimpleSQLManager dbManager;
	
	//To show our query text
	public GUIText outputText;

	public void updateConfigValue(string key, string value)
	{
		bool queryFound;

		// Reads first so an existing key is updated in place instead of adding a second row.
		dbManager.QueryFirstRecord<Config>(out queryFound, "SELECT * FROM config WHERE key = ?", key);

		if (queryFound)
		{

			dbManager.Execute("UPDATE config set value = ? where key = ?",value,key);
			
		}else{
			dbManager.Execute("INSERT into config (key,value) values (?,?)", key, value);
			
		}

	}

	public string getConfigValue(string key)
	{
		bool queryFound;
		
		Config configRecord =dbManager.QueryFirstRecord<Config>(out queryFound, "SELECT * FROM config WHERE key = ?", key);
		
		if (queryFound)
		{
			return configRecord.value ;
		}
		// A missing key and a stored empty value both come back as string.Empty.
		return string.Empty;
		
	}

	//Solo inserta si no existe 
	public void insertConfigValue(string key, string value)
	{
		bool queryFound;
		
		// Existing values are left untouched, so this only seeds defaults.
		dbManager.QueryFirstRecord<Config>(out queryFound, "SELECT * FROM config WHERE key = ?", key);
		
		if (!queryFound)
		{			
			dbManager.Execute("INSERT into config (key,value) values (?,?)", key, value);
			
		}
		
	}

}//class
