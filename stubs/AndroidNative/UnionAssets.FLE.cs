// Stand-in for the Android Native plug-in's UnionAssets.FLE namespace (its event classes). The
// game only names it in a using directive, so it is empty.
namespace UnionAssets.FLE
{
}
