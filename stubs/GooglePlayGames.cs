// Stand-in for Google Play Games: the scripts import these namespaces and call nothing in them.
namespace GooglePlayGames.BasicApi { }
