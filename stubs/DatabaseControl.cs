// Stand-in for the DatabaseControl package, an outside package that no registry serves.
// OldMenuScript.cs and Weapon.cs import its namespace and call nothing from it, so the stand-in
// is the namespace alone. It is compiled into the game's own library, since an empty namespace
// resolves only inside the same compilation.
namespace DatabaseControl
{
}
