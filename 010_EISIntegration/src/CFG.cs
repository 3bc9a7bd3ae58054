// The configuration namespace that CACIREQUESTSTATE.cs names in a using; nothing in this part uses a member of it.
namespace CFG
{
}
