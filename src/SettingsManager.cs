/// <summary>
/// A global blood display flag, on until SetBloodStatus changes it.
/// </summary>
public static class SettingsManager
{
	public static bool IS_BLOOD_ACTIVE = true;

	public static void SetBloodStatus (bool status)
	{
		IS_BLOOD_ACTIVE = status;
	}
}
