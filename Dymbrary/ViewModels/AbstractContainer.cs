/*
 * Base for view models that hold a set of regions and one current region. Setting CurrentRegion
 * notifies bindings; replacing Regions does not.
 */
using System.Collections.ObjectModel;

namespace Dymbrary.ViewModels
{
    public abstract class AbstractContainer : BaseViewModel
    {
        private IRegion _currentRegion;

        public ObservableCollection<IRegion> Regions { get; set; }

        public IRegion CurrentRegion
        {
            get { return _currentRegion; }
            set
            {
                _currentRegion = value;
                OnPropertyChanged("CurrentRegion");
            }
        }
    }
}
