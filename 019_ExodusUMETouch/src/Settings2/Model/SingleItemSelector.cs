/*
 * Base for settings that pick one item from a list: subclasses fill Items and assign SelectedItem,
 * and Store persists the selection.
 */
using System.Collections.Generic;
using System.Linq;

namespace Exodus.UMETouch.Settings2.Model
{
  public abstract class SingleItemSelector<TItem> : SettingsValue<TItem>
  {
    private List<TItem> _items;
    private TItem _selectedItem;

    public override void Initialize()
    {
      base.Initialize();

      _items = new List<TItem>();
      _selectedItem = default(TItem);
    }

    public IEnumerable<TItem> Items 
    { 
      get { return _items; } 
      // Any sequence assigned here is copied into a new list.
      protected set { _items = value.ToList(); } 
    }

    public TItem SelectedItem
    {
      get { return _selectedItem; }
      set
      {
        // Assigning an equal item raises no change. A null current item always passes, so
        // assigning null twice raises OnChanged twice.
        if (_selectedItem != null && _selectedItem.Equals(value)) return;

        _selectedItem = value;
        OnChanged();
      }
    }
  }

}
