using UnityEngine;

public class change_quality : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Arguments are indices into the project's quality levels; true also applies expensive changes
	/// immediately.
	/// </summary>
	public void quality_basse()
	{
		QualitySettings.SetQualityLevel(0, true);
    }

	public void quality_moyenne()
	{
		QualitySettings.SetQualityLevel(3, true);
	}
		
	public void quality_haute()
	{
		QualitySettings.SetQualityLevel(5, true);
	}
}
