// Stand-in for the PS4 SDK sample's MenuLayout: src only declares a field of this type.
public class MenuLayout
{
}
