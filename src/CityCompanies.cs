using UnityEngine;

///<summary>
///Bevat een array met meerdere companies. Elk company bevat standaarden data.
///</summary>

public class CityCompanies : MonoBehaviour
{
	public string cityName;

	[Header ("All companies in this city")]
	public CompanyInfo[] companyInfos;

	void Awake ()
	{
		
	}

	/// <summary>
	/// Returns the first company with a matching id. When there is none it logs an error and
	/// returns null.
	/// </summary>
	public CompanyInfo GetCompany (int id)
	{
		for (int i = 0; i < companyInfos.Length; i++) {
			if (companyInfos [i].id == id)
				return companyInfos [i];
		}

		Debug.LogError ("ID DOESNT EXIST");
		return null;
	}

	public CompanyInfo[] ReturnCompanies ()
	{
		return companyInfos;
	}

}
