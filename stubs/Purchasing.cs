// Stand-in for Unity IAP (UnityEngine.Purchasing): Main.cs imports the namespace and uses nothing
// from it, so it is empty.
namespace UnityEngine.Purchasing
{
}
