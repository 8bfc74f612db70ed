/*
 * Serves car specs from a fixed string table in the code and tracks which cars the player owns and
 * drives, using PlayerPrefs. Each row is one car, and the infotype enum gives each column's index.
 * Lookups by car code scan the rows for a match in the first column. Ownership is stored under
 * "CAR" plus the one-based row number, and playerCar1 always counts as owned. getNodeCar builds a
 * CarsTags from one row and calls isPurchasedCar for the purchased flag.
 */
using UnityEngine;
using SimpleSQL;
using System.Collections.Generic;

public class QueryCars : MonoBehaviour {

	/// <summary>
	/// Each value is cast to int and used as a column index, so the order must match the columns of
	/// carstags: carcode is 0 and gametopspeed is 14, giving 15 columns per row.
	/// </summary>
	public enum infotype
{
	carcode,
	active,
	purchase,
	speed,
	power,
	rpm,
	tiretype,
	minrpm,
	carname,
	money,
	torque,
	gears,
	gearshiftrate,
	traction,
	gametopspeed
}
	
	//To show our query text
	public GUIText outputText;

	//So we can update and save our changes to the field of the record
	public CarsTags carDataInfo;
	
//	ACTIVE            PURCHASE          TOPSPEED          POWER        RPM        TIRETYPE         BRAND              MODEL
	string[,] carstags= new string[,]{{"playerCar1","1","1","240","3000","6400","sport","1000","FST X35J BT","0","350","7","12","0","180"},
								      {"playerCar2","0","0","418","5000","7300","sport","1000","AGR SPD","1000","700","7","8","0","195"},
									  {"playerCar3","0","0","295","4500","6900","pro","1000","V8 F540","2500","370","7","12","0","183"},
									  {"playerCar4","0","0","320","4000","6200","slicks","1000","Z9 X780","4500","400","7","12","0","185"},
									  {"playerCar5","0","0","350","6498","6800","slicks","1000","ST X809 NGI","6000","410","7","12","0","187"},
									  {"playerCar6","0","0","340","6219","6600","pro","1000","XJ FR4","9000","250","7","390","0","186"},
									  {"playerCar7","0","0","380","6603","6900","slicks","1000","ZR 340 XKL","12000","450","7","12","0","189"},
									  {"playerCar8","0","0","400","7205","6000","slicks","1000","POISON 3","15000","500","7","12","0","190"},
									  {"playerCar9","0","0","431","7993","6400","pro","1000","VRN X24","18000","600","7","12","0","197"},
									  {"playerCar10","0","0","442","6500","6200","sport","1000","SKS +345 FR","21000","700","7","12","0","200"},
									  {"playerCar11","0","0","442","3850","6100","pro","1000","LK BIRD 420","24000","700","7","12","0","200"},
									  {"playerCar12","0","0","280","3980","6000","sport","1000","SPT POW+ 500","27000","360","7","12","0","182"},
									  {"playerCar13","0","0","310","4500","6100","slicks","1000","NEON 480 FR","30000","390","7","12","0","185"},
									  {"playerCar14","0","0","325","5800","6000","sport","1000","FMF 600 TT","33000","405","7","12","0","186"},
									  {"playerCar15","0","0","290","6500","6000","slicks","1000","CW4D +280 FJ","36000","380","7","12","0","182"},
									  {"playerCar16","0","0","175","7205","6000","slicks","1000","LKN YH","39000","250","7","12","0","175"}};

							
									
	public int getValueCarInfo(int idx, infotype info)
	{
		// int.Parse throws FormatException on text columns such as carname or tiretype, so pass
		// only numeric columns. An idx outside 0 to 15 throws IndexOutOfRangeException.
		return int.Parse(carstags[idx,(int) info]);
	}

	public int getMinValue(infotype info)
	{
		// The value starts from row 0 and the loop still checks every row. For speed this returns
		// 175, from playerCar16.
		int value=int.Parse(carstags[0,(int) info]);
		
		for (int i=0;i<carstags.GetLength(0);i++)
		{
			if (int.Parse(carstags[i,(int) info])<value) {value=int.Parse(carstags[i,(int) info]);}
		}
		return value;
	
	}
	public int getMaxValue(infotype info)
	{
		int value=int.Parse(carstags[0,(int) info]);
		
		for (int i=0;i<carstags.GetLength(0);i++)
		{
			// Rows are compared scaled by 1.4, so the maximum comes back scaled. For speed: 442
			// becomes 618.
			if ((int)(int.Parse(carstags[i,(int) info])*1.4f)>value) {value=(int)(int.Parse(carstags[i,(int) info])*1.4f);}
		}
		return value;
	
	}
	


	//************************************************************************
	//Compra de coches
	//************************************************************************

	public int isPurchasedCar(int carIndex)
	{
		string selectedCar =carstags[carIndex,(int)infotype.carcode] ;
		return isPurchasedCar(selectedCar);
	}

	/// <summary>
	/// The loop stops at the first row whose code matches. If no row matches, i ends at the row
	/// count and the Parse below throws IndexOutOfRangeException.
	/// </summary>
	public int isPurchasedCar(string selectedCar)
	{
		int salida=0;
		int i = 0;
		for (;i<carstags.GetLength(0);i++)
		{
			if (carstags [i, 0]==selectedCar) {break;}
		}
		
		int montoCar = int.Parse (carstags [i, (int)infotype.money]);
		
		// The key is one-based, so row index 2 gives "CAR3". purchaseCar writes the same key.
		string final="CAR"+(i+1).ToString();
		
		// playerCar1 is reported as owned whatever is stored under its key.
		if (PlayerPrefs.GetInt(final,0)==1 ||selectedCar == "playerCar1") 
		{
			salida=1;
			
		} 
		else
		{			

			salida=0;
		}
		return salida;	
	}

	//Esta funcion retorna todos los parametro de todos los carros para la configuración del juego 
	public List<CarsTags> getAllSpecCar()
	{
		List<CarsTags> l_salida = new List<CarsTags>();
		int i = 0;
		for (;i<carstags.GetLength(0);i++)
		{
			CarsTags carInfo=getNodeCar(i);
			l_salida.Add(carInfo);				
		}
		return l_salida;
		
		
	}


	/// <summary>
	/// Every row is checked, so the last match wins. An unknown code returns a freshly constructed
	/// CarsTags.
	/// </summary>
	public CarsTags getSpecCar(string selectedCar)
	{
		CarsTags salida=new CarsTags();
		int i = 0;
		for (;i<carstags.GetLength(0);i++)
		{
			if (carstags [i, 0]==selectedCar) {salida=getNodeCar(i);}
				

		}
		
		return salida;
	}

	public int getTopSpeed (string selectedCar)
	{

		int salida=0;
		CarsTags carInfo=new CarsTags();
		int i = 0;
		for (;i<carstags.GetLength(0);i++)
		{
			if (carstags [i, 0]==selectedCar) {carInfo=getNodeCar(i);}
			
			
		}
		// If no row matched, this is the topspeed of a freshly constructed CarsTags.
		salida= carInfo.topspeed;

		
		return salida;
	}


	public int getMoneyToUnlockCar(string selectedCar)
	{
		
		int salida=0;
		CarsTags carInfo=new CarsTags();
		int i = 0;
		for (;i<carstags.GetLength(0);i++)
		{
			if (carstags [i, 0]==selectedCar) {carInfo=getNodeCar(i);}
			
			
		}
		salida= carInfo.moneyToUnlock;
		
		
		return salida;
	}


	public void setActiveCar(int idx)
	{

		// Stores a row index. getActiveCar reads it back and gives 0 when nothing has been stored.
		PlayerPrefs.SetInt("ACTIVECAR",idx);	
	}
	

	public int numberOfCarsPurchased()
	{
		int count = 0;
		// Adds up the 0 or 1 results, so the count is at least 1 because playerCar1 always counts.
		for (int i=0;i<carstags.GetLength(0);i++) {count += isPurchasedCar(i);}
		return count;

	}
	
	public void purchaseCar(string selectedCar)
	{
		for (int i=0;i<carstags.GetLength(0);i++)
		{
			// Writing the same key that isPurchasedCar reads marks the car as owned. An unknown
			// code writes nothing.
			if (carstags [i, 0]==selectedCar) {PlayerPrefs.SetInt("CAR"+(i+1).ToString(),1);}
		}
	}

	//Compra todos los coches	
	public void purchaseAllCars()
	{
		// Marks every row as owned by calling purchaseCar with each row's code.
		for (int i=0;i<carstags.GetLength(0);i++) {purchaseCar(carstags [i, 0]);}
	}
	
	
	public int getActiveCar()
	{
		return PlayerPrefs.GetInt("ACTIVECAR");
	}



	/// <summary>
	/// The brand field is filled from the minrpm column and the model from the carname column. The
	/// purchased flag rebuilds the code "playerCar" plus (i+1), which matches the carcode column of
	/// each row.
	/// </summary>
	private CarsTags getNodeCar(int i)
	{
		return new CarsTags
		{
			idcar=i,
			cartag=carstags[i,(int) infotype.carcode],
			active=int.Parse(carstags[i,(int) infotype.active]),
			purchased=isPurchasedCar("playerCar"+(i+1).ToString()),
			topspeed=int.Parse(carstags[i,(int) infotype.speed]),
			power=int.Parse(carstags[i,(int) infotype.power]),
			rpm=int.Parse(carstags[i,(int) infotype.rpm]),
			tiretype=carstags[i,(int) infotype.tiretype],
			brand=carstags[i,(int) infotype.minrpm],
			model=carstags[i,(int) infotype.carname],
			moneyToUnlock=int.Parse(carstags[i,(int) infotype.money])

		};
	}
}
