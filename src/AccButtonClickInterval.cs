/// <summary>
/// Sets the inherited intervalV field to 0.1 in Unity's Start callback.
/// </summary>
public class AccButtonClickInterval : ButtonClickInterval {

    private void Start()
    {
        this.intervalV = 0.1f;
    }
}
