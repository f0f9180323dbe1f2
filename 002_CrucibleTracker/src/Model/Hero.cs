namespace CrucibleTracker.Model
{
    /// <summary>
    /// Unknown has value 0, so default(Hero) is Unknown.
    /// </summary>
    public enum Hero
    {
        Unknown,
        Bugg,
        Mendoza,
        Summer,
        Tosca,
        Sazan,
        Shakirri,
        Ajonah,
        Rahi,
        Drakahl,
        Earl
    }
}
