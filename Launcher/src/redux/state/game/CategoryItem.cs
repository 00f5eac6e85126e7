/*
 * Pairs a category name with a flag, both freely settable.
 */
namespace Launcher.src.redux.state.game
{
    public class CategoryItem
    {
        public string Name { get; set; }
        public bool IsOne { get; set; }
    }
}
