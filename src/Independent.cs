// Namespace of the engine-independent helper code. Several scene and character scripts import it;
// none of its types are used by the game, so it is empty here.
namespace Independent
{
}
