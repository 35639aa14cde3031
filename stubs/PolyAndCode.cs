// Stand-in for PolyAndCode.UI: the scripts import this namespace and call nothing in it.
namespace PolyAndCode.UI { }
