namespace SteamQuery
{
    public enum ServerType
    {
        Dedicated = 'd',
        NonDedicated = 'i',
        SourceTv = 'p'
    }

    public enum ServerEnvironment
    {
        Linux = 'l',
        Windows = 'w',
        MacOld = 'm',
        Mac = 'o'
    }

    public enum Visibility
    {
        Public = 0,
        Private = 1
    }

    public enum Vac
    {
        Unsecured = 0,
        Secured = 1
    }
}
