// Stand-in for the UsbApi library: FrmWiFi names its namespace and calls nothing of it. A
// namespace reaches other assemblies only through a type, hence the empty one.
namespace UsbApi
{
    internal static class Namespace
    {
    }
}
