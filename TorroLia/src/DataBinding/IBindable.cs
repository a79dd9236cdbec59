/*
 * Contract for objects whose properties are read and written by name during binding refresh.
 */
namespace TorroLia.DataBinding
{
    internal interface IBindable
    {
        void SetProperty(string name, object value);
        object GetProperty(string name);
        void OnPropertyChanged(string name, object originalValue, object newValue);
    }
}
