/*
 * An empty internal base class whose only member is a constructor that does nothing.
 */
namespace MELRERO.Core.ViewModel
{
    internal class ViewModelBase
    {
        public ViewModelBase()
        {
        }
    }
}
