/// <summary>
/// Sends statistics records to the native app. ClearInstances drops the shared instance so the
/// next GetInStance makes a fresh one.
/// </summary>
public class SetDataStatisticsHelper
{
    private static SetDataStatisticsHelper _instance;

    public static SetDataStatisticsHelper GetInStance()
    {
        if (_instance == null)
        {
            _instance = new SetDataStatisticsHelper();
        }
        return _instance;
    }

    public void SetESDataStatisticsData(int type, int index, int index2, int value, string percent, string name, string name1 = "", string name2 = "")
    {
        DllImportHelper.SetESDataStatisticsData(type, index, index2, value, percent, name, name1, name2);
    }

    public void ClearInstances()
    {
        _instance = null;
    }
}
