/// <summary>
/// base class for all save models which will be inherited
/// </summary>
[System.Serializable]
public abstract class SaveModel
{  
    //version is protected to be inherited by child classes
    protected int version;

    /// <summary>
    /// simple constructor
    /// </summary>
    protected SaveModel()
    {

    }

    /// <summary>
    /// returns version
    /// </summary>
    /// <returns> version </returns>
    public int GetVersion()
    {
        // Each subclass sets this in its own constructor.
        return version;
    }

    /// <summary>
    /// The base does nothing, so a subclass that does not override this keeps its constructor
    /// defaults.
    /// </summary>
    public virtual void UpgradeModel(SaveModel oldVersion)
    {

    }
}
