/*
 * Resolves prefabs from data-table IDs. Each method reads the record from DataManager and loads
 * the prefab path it names from Resources.
 */
using UnityEngine;
using Network.Packet;

public class ResHelper
{
	public ResHelper()
	{
	}

	/// <summary>
	/// The path is res_model plus a suffix. For example, "Char/X" with pIsSemi false loads
	/// "Char/X_perfect".
	/// </summary>
	public static GameObject GetCharacterRoot(string pCharacterID, bool pIsSemi)
	{
		Data_CharacterInfo charInfo = DataManager.Instance.GetData<Data_CharacterInfo>(pCharacterID);
		return Resources.Load<GameObject>(charInfo.res_model + (pIsSemi ? "_semi" : "_perfect"));
	}

	public static GameObject GetCharacterCostume(string pCostumeID)
	{
		Data_CostumeInfo charInfo = DataManager.Instance.GetData<Data_CostumeInfo>(pCostumeID);
		
		return Resources.Load<GameObject>(charInfo.res_model);
	}
	
	public static GameObject GetCharacterRacket(string pRacketID)
	{
		Data_RacketInfo charInfo = DataManager.Instance.GetData<Data_RacketInfo>(pRacketID);
		return Resources.Load<GameObject>(charInfo.res_model);
	}

	/// <summary>
	/// The ball prefab comes from the character record's ani_ball path, not from a separate table.
	/// </summary>
	public static GameObject GetBall(string pCharacterID)
    {
        Data_CharacterInfo charInfo = DataManager.Instance.GetData<Data_CharacterInfo>(pCharacterID);
        return Resources.Load<GameObject>(charInfo.ani_ball);
    }


	/// <summary>
	/// A pet record holds two paths: res_model1 for the root model and res_model2 for the costume.
	/// </summary>
	public static GameObject GetPetRoot(string pPetID)
	{
		Data_PetInfo charInfo = DataManager.Instance.GetData<Data_PetInfo>(pPetID);
		return Resources.Load<GameObject>(charInfo.res_model1);
	}

	public static GameObject GetPetCostume(string pPetID)
	{
		Data_PetInfo charInfo = DataManager.Instance.GetData<Data_PetInfo>(pPetID);
		
		return Resources.Load<GameObject>(charInfo.res_model2);
	}
}
