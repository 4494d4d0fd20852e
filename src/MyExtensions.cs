// The menus import this namespace; none of them calls anything from it.
namespace MyExtensions {
}
