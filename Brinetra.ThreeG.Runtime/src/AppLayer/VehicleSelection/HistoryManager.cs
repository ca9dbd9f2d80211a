using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// History manager, manages the history of the selection for the user
    /// in the VehicleSelectForm.
    /// 
    /// History levels stores actual selection without the four final ones. Does not managed as workes with selectedMenuItems at runtime
    /// and stores a group of 3. 
    /// 
    /// Graphically:
    /// 
    /// 1.- Manufacturer, Year, Year, Engine, Exhaust, Straegy
    ///        INSERT
    /// 2.- Engine, Exhaust, Year, Year, Manufacturer
    /// 
    /// </summary>
    /// 
    [Serializable]
    public class HistoryManager
    {
        /// <summary>
        /// File where serialization of history will be stored
        /// </summary>
        private string fileName;

        /// <summary>
        /// Defines max items for history 
        /// </summary>
        private const int MAX_HISTORY_ITEMS = 25;

        /// <summary>
        /// Define number of levels to insert in history, depending on Update VIN or Normal method selection
        /// 
        /// The changed occurs because when inserting in the VIN method stack : ECU-Strategy-Exhaust-Engine-Year-Year-Year-Manufacturer
        /// the three stack items deleted are ECU-Strategy-Exhaust, wich will not be the items stored in the History list.
        /// </summary>
        private const int NUM_LEVELS_OF_SELECTION = 3;

        /// <summary>
        /// List that stores the history levels configuration read from configuration file
        /// </summary>
        private List<TecDocMenuConfigData> _historyLevelConfig;

        /// <summary>
        /// Gets main history list stack
        /// </summary>
        public List<Stack<MenuItem3G>> HistoryList
        {
            get { return historyList; }
        }

        /// <summary>
        /// Gets directionary where serialization is going to be stored
        /// </summary>
        private string HistoryDirectory
        {
            get
            {
                return Path.Combine(
                       Path.Combine(
                       Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    Application.CompanyName),
                                    Application.ProductName),
                                    "History");
            }
        }

        /// <summary>
        /// Main history list, which stores a stack of the three last selected items
        /// </summary>
        private List<Stack<MenuItem3G>> historyList = new List<Stack<MenuItem3G>>();


        /// <summary>
        /// Constructor, reads configuration of history levels and fills menu header with headers levels
        /// </summary>
        public HistoryManager()
        {
                _historyLevelConfig = GetHistoryLevelConfig();            
                fileName = Path.Combine(HistoryDirectory, "history.dat");
                historyList = DeSerializeHistory();
                AddHistoryMenuHeader();
        }

        /// <summary>
        /// Adds selection (which is a group of three items) into history queue.
        /// </summary>
        /// <param name="selectedMenuItems"></param>
        public void AddHistoryItem(List<MenuItem3G> selectedMenuItems)
        {
            if (selectedMenuItems.Count >= NUM_LEVELS_OF_SELECTION)
            {
                int index = ItemExistsInHistoryList(selectedMenuItems);

                if (index < 0)
                {
                    if (historyList.Count > MAX_HISTORY_ITEMS)
                    {
                        historyList.RemoveAt(historyList.Count - 1);
                    }
                    historyList.Insert(1, ConvertListToStack(selectedMenuItems));
                }
                else
                {
                    Stack<MenuItem3G> stack = historyList[index];
                    historyList.RemoveAt(index);
                    historyList.Insert(1, stack);
                }
                SerializeHistory();
            }
        }

        /// <summary>
        /// Converts selected item (which is in a list ad selected items are encapsulated in a different way) 
        /// into a stack for the history list
        /// </summary>
        /// <param name="selectedMenuItems"></param>
        /// <returns></returns>
        private Stack<MenuItem3G> ConvertListToStack(List<MenuItem3G> selectedMenuItems)
        {
            Stack<MenuItem3G> stack = new Stack<MenuItem3G>();
            for (int i = NUM_LEVELS_OF_SELECTION; i >= 1; i--)
            {
                stack.Push(selectedMenuItems[i - 1]);
            }
            return stack;
        }

        /// <summary>
        /// Checks whether the selection passed as parameter exists in history
        /// </summary>
        /// <param name="selectedMenuItems">Selecsted menu items to check</param>
        /// <returns>Index of item in history list</returns>
        private int ItemExistsInHistoryList(List<MenuItem3G> selectedMenuItems)
        {
            for (int i = 1; i < historyList.Count; i++)
            {
                bool match = true;
                int j = 0;

                foreach (MenuItem3G item in historyList[i])
                {
                    if (j == NUM_LEVELS_OF_SELECTION)
                    {
                        break;
                    }

                    if (item.IsEndPoint)
                    {
                        if (item.ECUMnemonic != selectedMenuItems[j].ECUMnemonic)
                        {
                            match = false;
                            break;
                        }
                    }
                    else if (item.MenuItemName != selectedMenuItems[j].MenuItemName)
                    {
                        match = false;
                        break;
                    }                        
                   
                    j++;
                }
                if (match) 
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Checks whether the menu header stack element is empty and if so, 
        /// it adds a new menu header
        /// </summary>
        protected void AddHistoryMenuHeader()
        {
            if (historyList.Count == 0)
            {
                historyList.Insert(0, GetMenuHeaderStack());
            }
        }

        /// <summary>
        /// Serializes history list
        /// </summary>
        private void SerializeHistory()
        {
            if (!Directory.Exists(HistoryDirectory))
            {
                Directory.CreateDirectory(HistoryDirectory);
            }
            if (historyList.Count > 0)
            {
                try
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(fs, historyList);
                        
                    }
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                }
            }
        }
        
        /// <summary>
        /// Deserialize history list
        /// </summary>
        /// <returns></returns>
        private List<Stack<MenuItem3G>> DeSerializeHistory()
        {
            List<Stack<MenuItem3G>> list = new List<Stack<MenuItem3G>>();
            if (!File.Exists(fileName))
            {
                return list;
            }

            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    list = (List<Stack<MenuItem3G>>)bf.Deserialize(fs);
                }
            }

            catch (FileNotFoundException)
            {
                return list;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                return list;
            }
            catch (Exception)
            {
                return list;
            }
            return list;
        }

        /// <summary>
        /// Gets history levels configuration from configuration file;
        /// defines history levels config object for this class
        /// </summary>
        /// <returns></returns>
        private List<TecDocMenuConfigData> GetHistoryLevelConfig()
        {
            List<TecDocMenuConfigData> _historyLevelConfig = new List<TecDocMenuConfigData>();
            MenuConfiguration config = MenuConfiguration.GetConfig();
            if (config != null)
            {
                for (int cnt = config.HistoryLevels.Count; cnt > 0; cnt--)
                {
                    MenuLevelConfig c = null;
                    foreach (MenuLevelConfig t in config.HistoryLevels)
                    {
                        if (t.Level == cnt)
                        {
                            c = t;
                            break;
                        }
                    }

                    TecDocMenuConfigData _temp = new TecDocMenuConfigData();
                    _temp.DisplayGroup = c.DisplayGroup;
                    _temp.Visible = c.Visible;
                    _temp.HeaderMnemonic = c.HeaderMnemonic;
                    _temp.Level = c.Level;
                    _temp.HeaderText =
                    LanguageManager.Instance.GetString(_temp.HeaderMnemonic);

                    _historyLevelConfig.Add(_temp);
                }
            }
            return _historyLevelConfig;
        }

        /// <summary>
        /// Convert header item into a stack of one header to append into history
        /// </summary>
        /// <returns></returns>
        private Stack<MenuItem3G> GetMenuHeaderStack()
        {
            Stack<MenuItem3G> menuItem3GStack = new Stack<MenuItem3G>();
            foreach (TecDocMenuConfigData item in _historyLevelConfig)
            {
                if (item.DisplayGroup == 1 && item.Visible)
                {
                    MenuItem3G menuitem3G = new MenuItem3G();
                    menuitem3G.MenuItemId = Guid.NewGuid();
                    menuitem3G.HeaderItem = true;
                    menuitem3G.MenuItemName =
                    LanguageManager.Instance.GetString(item.HeaderMnemonic);
                    menuitem3G.MenuItemMnemonic = item.HeaderMnemonic;
                    menuItem3GStack.Push(menuitem3G);
                }
            }
            return menuItem3GStack;
        }
    }
}
