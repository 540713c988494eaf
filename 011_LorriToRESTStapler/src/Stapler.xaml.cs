/*
 * A WPF main window for creating, editing, copying and deleting staple objects, with a tree menu,
 * an editor area, a tip bar and save/add/delete buttons. The constructor prepares the shared data
 * folders and application data, registers its methods on the Shared delegates so other components
 * can drive the window, and shows the login view. Tree clicks go through handleMouseEvent, which
 * either opens an object or builds a right-click popup whose entries call addObject, deleteObject
 * or copyObject. Before any editor is replaced, ClearUserControlGrid saves the current one, so
 * userControlGrid holds at most one editor, at index 0. The second child of contentGrid is shown
 * when the login entry is clicked and hidden while an object is open.
 */
using CGLibs.Serialization.Convertor;
using CGLibs.Serialization.Convertor.Exceptions;
using LoggerProject;
using LorriTo.REST.Stapler.Resources;
using LorriTo.REST.Stapler.StapleObject;
using System;
using MessageDisplayUserControl = LorriTo.REST.NotificationManagement.MessageDisplayUserControl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static LorriTo.REST.Stapler.Shared;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for Stapler.xaml
    /// </summary>
    public partial class Stapler : Window
    {
        /// <summary>
        /// Machine-wide application data folder with a trailing slash; the logpaths values are
        /// appended directly, so they must be relative paths.
        /// </summary>
        private readonly string commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"/";
        /// <summary>
        /// Default constructor
        /// Sets up title, event handlers and login view, and configures app data (if empty)
        /// </summary>
        public Stapler()
        {
            // Created before the try so the finally block can close it whether startup succeeds or
            // fails; an exception thrown while creating it is not caught by this constructor.
            Window msgShower = new MessageDisplayUserControl(main.startingStapler).mdsWin;
            try
            {
                this.InitializeComponent();
                this.DataContext = this;
                // Sets the thread's formatting culture to match its UI culture, so numbers and
                // dates follow the same culture as the localized resource strings.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;

                // The log and store folders must exist before anything writes to them.
                if (!System.IO.Directory.Exists(commonData + logpaths.appLogFolder)) { System.IO.Directory.CreateDirectory(commonData + logpaths.appLogFolder); }
                if (!System.IO.Directory.Exists(commonData + logpaths.appStoreFolder)) { System.IO.Directory.CreateDirectory(commonData + logpaths.appStoreFolder); }
                // Loads existing application data; otherwise creates defaults and writes them at
                // once, so the file exists on the next start.
                if (System.IO.File.Exists(commonData + logpaths.appDataFile)) { deserializeAppData(); }
                else { appdata = new ApplicationData.AppData(); serializeAppData(); }
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                this.Title = string.Format(main.StaplerV, fvi.FileVersion);
                // Registering on the Shared delegates lets other controls update the tip, the
                // tree, the menu visibility and the button set without holding a reference to this
                // window.
                SetTip += new UpdateTipDelegate(setTip);
                Shared.UpdateTVI += new UpdateTVIDelegate(UpdateTVI);
                ShowMenuTree += new ShowMenuTreeDelegate(showTree);
                ShowSaveAddDelete += new ShowSaveAddDeleteDelegate(showSaveAddDelete);

                // The login view is added after the children declared in XAML.
                contentGrid.Children.Add(new loginManager());

                // Written last, so the start marker is logged only if every step above succeeded.
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, main.spacers + " " + main.StaplerStarted + " v." + fvi.FileVersion + " " + main.spacers, true, false);
            }
            catch (Exception e)
            {
                // Each fallback has its own try: a logging failure does not block the message box,
                // and if the localized message fails, a fixed English text is tried.
                try
                {
                    LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format("{0}: {1}\n{2}", main.error, main.failedToStart, e), true, false);
                }
                catch { }
                try
                {
                    MessageBox.Show(main.failedToStart + ". " + main.plsChkLog + ". " + e.Message);
                }
                catch
                {
                    try
                    {
                        MessageBox.Show("Failed to properly start Stapler. Please check log file.");
                    }
                    catch { }
                }
            }
            finally {
                // Closes the startup message window in every case.
                msgShower.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The service is started only once the window has finished loading.
            serviceController.StartService();
        }
        /// <summary>
        /// updates the tip/hint grid at the bottom
        /// </summary>
        /// <param name="text"></param>
        public void setTip(string text)
        {
            // Dispatcher.Invoke runs the assignment on the UI thread and waits for it, so this can
            // be called from background threads through the SetTip delegate.
            tipsBlock.Dispatcher.Invoke(new Action(() => { tipsBlock.Text = text; }));
        }

        public void showTree()
        {
            menuTree.Dispatcher.Invoke(new Action(() => { menuTree.Visibility = Visibility.Visible; }));
        }
        /// <summary>
        /// Rebinds a tree item to the objects of the given type. Only StapleObject maps to a tree
        /// item; for any other type the method does nothing.
        /// </summary>
        public void UpdateTVI(List<StoredObject> objects, ObjectType type)
        {
            TreeViewItem tvi = null;
            if (type == ObjectType.StapleObject)
            {
                tvi = stapleObjectTvi;
            }

            if (tvi != null)
            {
                ObservableCollection<StoredObject> items = new ObservableCollection<StoredObject>(objects.Where(m=> m.Type == type).ToList());

                // Setting the source to null first forces the binding to drop the old collection
                // before the new one is attached.
                tvi.ItemsSource = null;//Double Duty- Will fire itemsChanged
                tvi.ItemsSource = items;
                tvi.Items.Refresh();
            }
        }
        public void ShowTvi()
        {
            menuTree.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Saves the editor at index 0 when save is true, then empties the grid. The cast assumes
        /// that child implements ISaveable. If save throws, for example RequiredParamsNotSet, the
        /// grid is not cleared and the exception reaches the caller. Most callers swallow it, so
        /// the current editor stays on screen.
        /// </summary>
        public void ClearUserControlGrid(bool save=true)
        {
            try
            {
                if (save)
                {
                    if (userControlGrid.Children.Count > 0)
                    {
                        ISaveable userControl = (ISaveable)userControlGrid.Children[0];
                        userControl.save();
                    }
                }
                userControlGrid.Children.Clear();
            }
            catch (RequiredParamsNotSet ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns to the login view after saving and clearing any editor. A null sender comes from
        /// stapleObjectTvi_MouseDown and leaves only the add button visible; a real click hides all
        /// three buttons. Exceptions are swallowed, so a failed save leaves the view as it was.
        /// </summary>
        private void loginTvi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.ClearUserControlGrid();
                Shared.defaultTip = "";
                contentGrid.Children[1].Visibility = Visibility.Visible;
                if (sender == null)
                {
                    hideSaveDeleteShowAdd();
                }
                else
                {
                    this.hideSaveAddDelete();
                }
            }
            catch (RequiredParamsNotSet ex)
            {
            }
            catch (Exception ex)
            {
            }
        }
        private void StapleObject_Selected(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StoredObject context;
                // The sender is either a TreeViewItem whose DataContext is the object, or the
                // StoredObject itself; a null sender gives a null context, which means a new
                // object.
                if (sender?.GetType() == typeof(TreeViewItem))
                {
                    context = (StoredObject)((TreeViewItem)sender).DataContext;
                }
                else
                {
                    context = (StoredObject)sender;
                }
                if (userControlGrid.Children.Count == 1 && CurrentInViewer == ObjectType.StapleObject)//If we somehow get another mouse down event get past disabled metadata selection
                {
                    // If the same object is already open (for example, both IDs are 5), nothing is
                    // saved or rebuilt. A null context never matches an ID, so a new editor is
                    // always opened.
                    if (((stapleObjectUserControl)userControlGrid.Children[0]).obj.ID == context?.ID)
                    {
                        return;
                    }
                }
                this.ClearUserControlGrid();
                contentGrid.Children[1].Visibility = Visibility.Hidden;
                userControlGrid.Children.Clear();
                // The tip bar falls back to this default while the editor is shown.
                Shared.defaultTip = tips.soPropTabDefaultStatus;
                UserControl obUserControl = new stapleObjectUserControl(context);

                userControlGrid.Children.Add(obUserControl);
                Shared.CurrentInViewer = ObjectType.StapleObject;

                contentGrid.Children[0].Visibility = Visibility.Visible;
                contentGrid.Children[1].Visibility = Visibility.Hidden;
                // A new object has nothing stored yet, so the delete button stays hidden.
                if (context == null)
                    showSaveAdd();
                else
                    showSaveAddDelete();
                userControlGrid.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet ex)
            {
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format("{0}: {1}\n{2}", main.error, main.failOpenStapleObject, ex), true, false);
                MessageBox.Show(main.failOpenStapleObject + ". " + main.plsChkLog + ". " + ex.Message);
            }

        }
        /// <summary>
        /// Saves and clears the current editor, then opens s. Only StapleObject builds an editor;
        /// for other types the grid stays empty, yet all three buttons are still shown.
        /// </summary>
        public void showObject(ObjectType type, StoredObject s)
        {
            try
            {
                ClearUserControlGrid();
                if (type == ObjectType.StapleObject)
                {
                    UserControl obUserControl;
                    obUserControl = new stapleObjectUserControl(s);
                    userControlGrid.Children.Add(obUserControl);
                    contentGrid.Children[0].Visibility = Visibility.Visible;
                    contentGrid.Children[1].Visibility = Visibility.Hidden;
                    Shared.CurrentInViewer = ObjectType.StapleObject;
                }
                
                showSaveAddDelete();
            }
            catch(RequiredParamsNotSet ex)
            {

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }        

        /// <summary>
        /// The editor is built with null, which starts a new, unsaved object; delete is hidden
        /// because nothing is stored yet.
        /// </summary>
        public void addObject(ObjectType type)
        {
            try
            {
                ClearUserControlGrid();
                if (type == ObjectType.StapleObject)
                {
                    UserControl obUserControl;
                    obUserControl = new stapleObjectUserControl(null);
                    userControlGrid.Children.Add(obUserControl);
                    contentGrid.Children[0].Visibility = Visibility.Visible;
                    contentGrid.Children[1].Visibility = Visibility.Hidden;
                    Shared.CurrentInViewer = ObjectType.StapleObject;
                }
                showSaveAdd();
            }
            catch(RequiredParamsNotSet ex)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Asks for confirmation, then clears without saving so pending edits are not written for
        /// an object about to be removed. CurrentInViewer is set to None so that
        /// deleteObject_MouseDown does nothing until another object is opened.
        /// </summary>
        public void deleteObject(int id)
        {
            try
            {
                if (MessageBox.Show(main.checkDelete, "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    ClearUserControlGrid(false); //Does NOT save
                    deleteStapleObject(id);
                    contentGrid.Children[1].Visibility = Visibility.Visible;
                    contentGrid.Children[0].Visibility = Visibility.Hidden;
                    Shared.CurrentInViewer = ObjectType.None;
                    hideSaveAddDelete();
                }
            }
            catch (RequiredParamsNotSet ex)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Duplicates a stored object. It saves the open editor, reads the source XML file and
        /// takes a new ID from appdata.StapleObjectID; the copy gets the counter's current value
        /// and the counter then advances. It appends "_1" to the name, writes the copy at the path
        /// returned by addStapleObject and opens it. Example: "Job" with the counter at 12 gives ID
        /// 12, "Job_1", and the counter becomes 13. An unknown id does nothing beyond the save and
        /// clear.
        /// </summary>
        public void copyObject(int id)
        {
            try
            {
                ClearUserControlGrid();
                StoredObject copyFrom = savedObjectLocs.FirstOrDefault(m => m.ID == id);
                if (copyFrom != null)
                {
                    FileInfo f = new FileInfo(copyFrom.Path);
                    if (!f.Directory.Exists)
                        f.Directory.Create();
                    StapleObj copy = Translate.FromXmlFile<StapleObj>(f.FullName);
                    // Post-increment: the copy takes the old counter value.
                    copy.ID = appdata.StapleObjectID++;
                    copy.Name = copy.Name + "_1";
                    f = new FileInfo(Shared.addStapleObject(copy));
                    if (!f.Directory.Exists)
                        f.Directory.Create();
                    Translate.ToXmlFile<StapleObj>(copy, f.FullName, false);
                    // Looks up the entry that addStapleObject registered, so the editor opens on
                    // the stored copy.
                    StoredObject inserted = savedObjectLocs.FirstOrDefault(m => m.ID == copy.ID);
                    showObject(ObjectType.StapleObject, inserted);
                }
            }
            catch (RequiredParamsNotSet ex)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// A left click on the tree item itself (no object in its DataContext) behaves like the
        /// login entry with a null sender. Every other case, including a right click on the header,
        /// goes to handleMouseEvent.
        /// </summary>
        private void stapleObjectTvi_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StoredObject s = ((TreeViewItem)sender)?.DataContext as StoredObject;
                if (s == null && e.ChangedButton == MouseButton.Left)
                {
                    loginTvi_MouseLeftButtonUp(null, e);
                }
                else
                {
                    handleMouseEvent(ObjectType.StapleObject, s, e);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Chooses the popup labels by type and marks the event handled so it does not bubble up to
        /// parent tree items. On an object, a right click opens a delete/copy popup and any other
        /// button opens the object. Without an object, an add popup is shown with id -1.
        /// </summary>
        private void handleMouseEvent(ObjectType t, StoredObject s, MouseButtonEventArgs e)
        {
            try
            {
                string d = "";
                string c = "";
                string n = "";
                if (t == ObjectType.StapleObject)
                {
                    n = Properties.Resources.addStapleJob;
                    d = Properties.Resources.deleteStapleJob;
                    c = Properties.Resources.copyStapleJob;
                }

                e.Handled = true;
                if (s != null)
                {
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        createPopup(new string[] { d, c }, new ObjectType[] { t, t }, new ActionType[] { ActionType.deletePopup, ActionType.copyPopup }, s.ID);
                    }
                    else
                    {
                        showObject(t, s);
                    }
                }
                else
                {
                    createPopup(new string[] { n }, new ObjectType[] { t }, new ActionType[] { ActionType.addPopup }, -1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Builds one PopupTextBlock per entry, pairing text[i], objects[i] and actions[i], so all
        /// three arrays must be the same length. A separator line goes between entries but not
        /// after the last one: two entries give block, line, block. The popup sits 5 units left of
        /// and 30 below the mouse position measured in menuTree. It is added to wrapperGrid and
        /// removed on mouse leave or after a click.
        /// </summary>
        private Border createPopup(string[] text, ObjectType[] objects, ActionType[] actions, int id = -1)
        {
            Border b = new Border();
            try
            {
                Point p = Mouse.GetPosition(menuTree);
                StackPanel sp = new StackPanel();
                for (int i = 0; i < text.Length; i++)
                {
                    PopupTextBlock tb = new PopupTextBlock();
                    tb.Style = (Style)FindResource("rclickBlock");
                    tb.Text = text[i];
                    tb.Object = objects[i];
                    tb.Action = actions[i];
                    tb.MouseDown += new MouseButtonEventHandler(popup_clicked);
                    tb.TextAlignment = TextAlignment.Left;
                    tb.HorizontalAlignment = HorizontalAlignment.Stretch;
                    tb.Padding = new Thickness(10, 4, 10, 4);
                    // -1 means no object, so ObjectID keeps its default.
                    if (id != -1)
                        tb.ObjectID = id;
                    sp.Children.Add(tb);
                    if (i != text.Length - 1)
                    {
                        Border line = new Border();
                        line.Height = 1;
                        line.Background = Brushes.Black;
                        sp.Children.Add(line);
                    }
                }
                b.Style = (Style)FindResource("Popup");
                b.Margin = new Thickness(p.X - 5, p.Y + 30, 0, 0);
                b.HorizontalAlignment = HorizontalAlignment.Left;
                b.VerticalAlignment = VerticalAlignment.Top;
                b.MouseLeave += new MouseEventHandler(mouseoff);
                b.Child = sp;
                b.BorderThickness = new Thickness(1);
                b.BorderBrush = Brushes.LightGray;
                wrapperGrid.Children.Add(b);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return b;
        }
        private void mouseoff(object sender, MouseEventArgs e)
        {
            // The popup closes as soon as the pointer leaves it.
            Border b = (Border)sender;
            wrapperGrid.Children.Remove(b);
        }
        private void popup_clicked(object sender, MouseEventArgs e)
        {
            try
            {
                PopupTextBlock ptb = (PopupTextBlock)sender;
                // addObject, deleteObject and copyObject catch their own exceptions, so the popup
                // removal below still runs after them.
                switch (ptb.Action)
                {
                    case ActionType.addPopup:
                        addObject(ptb.Object);
                        break;
                    case ActionType.deletePopup:
                        deleteObject(ptb.ObjectID);
                        break;
                    case ActionType.copyPopup:
                        copyObject(ptb.ObjectID);
                        break;
                }
                // Climbs from the clicked block to its StackPanel and then to the enclosing Border
                // built by createPopup.
                wrapperGrid.Children.Remove((Border)((StackPanel)ptb.Parent).Parent);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void addObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                addObject(ObjectType.StapleObject);
            }
            catch(RequiredParamsNotSet ex)
            {

            }
            catch { }
        }
        /// <summary>
        /// When the grid is empty, the index throws and the empty catch swallows it. The success
        /// message appears only if save completes; RequiredParamsNotSet is swallowed silently, so
        /// no message is shown then.
        /// </summary>
        private void saveObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ISaveable s = (ISaveable)userControlGrid.Children[0];
                s?.save();
                MessageBox.Show(main.objectSaveSuccessful);
            }
            catch(RequiredParamsNotSet ex)
            {

            }
            catch { }
        }
        private void deleteObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (CurrentInViewer == ObjectType.StapleObject)
            {
                // A null ID is passed on as -1.
                int? id = ((stapleObjectUserControl)userControlGrid.Children[0])?.obj?.ID;
                deleteObject(id.HasValue ? id.GetValueOrDefault() : -1);
            }
        }
        private void jobControlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            string specific = null;
            // Both branches give the same label.
            if (CurrentInViewer == ObjectType.StapleObject)
            {
                specific = main.StaplerObject;
            }
            else
            {
                specific = main.StaplerObject;
            }
            ((Grid)sender).Background = Brushes.LightGray;
            // The hover text is chosen by the Uid of the grid: "save", "add", and anything else
            // counts as delete.
            if (((Grid)sender).Uid == "save")
                buttonHoverBlock.Text = main.savecur + specific;
            else if (((Grid)sender).Uid == "add")
                buttonHoverBlock.Text = main.addnew + specific;
            else
                buttonHoverBlock.Text = main.deletecur + specific;
        }
        private void jobControlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.Transparent;
            buttonHoverBlock.Text = "";
        }
        /// <summary>
        /// Visibility is set on each image's parent Grid, the element that the hover handlers treat
        /// as the button.
        /// </summary>
        private void hideSaveDeleteShowAdd()
        {
            ((Grid)addObjectImg.Parent).Visibility = Visibility.Visible;
            ((Grid)saveObjectImg.Parent).Visibility = Visibility.Hidden;
            ((Grid)deleteObjectImg.Parent).Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Used while an object is open in the editor but not yet stored.
        /// </summary>
        private void showSaveAdd()
        {
            ((Grid)saveObjectImg.Parent).Visibility = Visibility.Visible;
            ((Grid)addObjectImg.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObjectImg.Parent).Visibility = Visibility.Hidden;
        }
        private void showSaveAddDelete()
        {
            ((Grid)saveObjectImg.Parent).Visibility = Visibility.Visible;
            ((Grid)addObjectImg.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObjectImg.Parent).Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Hides every button, for views with no editor open.
        /// </summary>
        private void hideSaveAddDelete()
        {
            ((Grid)saveObjectImg.Parent).Visibility = Visibility.Hidden;
            ((Grid)addObjectImg.Parent).Visibility = Visibility.Hidden;
            ((Grid)deleteObjectImg.Parent).Visibility = Visibility.Hidden;
        }
    }
}
