/*
 * Shows preview items, each a bitmap with a Uri, in a list box bound to an observable collection,
 * and fills or updates that list on background workers. setMultipictureBitmaps rebuilds the list,
 * refreshMultipictureBitmaps replaces every item's bitmap and Uri in place, and
 * refreshSingleBitmap replaces one item; each first cancels running workers through CancelThreads.
 * Each worker gets its input as a struct argument and changes the collection only through the list
 * box's Dispatcher, checking CancellationPending there so a cancelled worker makes no further
 * changes. One shared completion handler updates the main window and clears the matching worker
 * field.
 */
namespace Photooptimizer.Controls
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using Photooptimizer.classes;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using Common.Logging.Interfaces;
    using Common.Logging.Classes;
    using Common;

    public partial class MultipictureViewer : UserControl
    {
        private static readonly ILog log = LogfileManager.Instance.GetCurrentClassLogger();

        /// <summary>
        /// Worker that adds items to the collection; set by setMultipictureBitmaps and reset to
        /// null by the completion handler once it finishes.
        /// </summary>
        private BackgroundWorker m_MultiListFillWorker = null;
        private BackgroundWorker m_MultiListRefreshWorker = null;
        private BackgroundWorker m_SingleItemRefreshWorker = null;

        /// <summary>
        /// Bound as ItemsSource in the constructor, so the workers change it only through
        /// Dispatcher.Invoke on the UI thread.
        /// </summary>
        private ObservableCollection<MultiPreviewItem> m_multiPicItems = new ObservableCollection<MultiPreviewItem>();

        public MultipictureViewer()
        {
            InitializeComponent();
            multiPictureViewerListBox.ItemsSource = m_multiPicItems;
        }

        public void ClearAll()
        {
            m_multiPicItems.Clear();
        }

        public int Count()
        {
            return m_multiPicItems.Count;
        }

        /// <summary>
        /// Only requests cancellation; a worker keeps running, but each later dispatched delegate
        /// returns early once CancellationPending is set.
        /// </summary>
        public void CancelThreads()
        {
            if (m_MultiListFillWorker != null)
                m_MultiListFillWorker.CancelAsync();

            if (m_MultiListRefreshWorker != null)
                m_MultiListRefreshWorker.CancelAsync();

            if (m_SingleItemRefreshWorker != null)
                m_SingleItemRefreshWorker.CancelAsync();
        }

        /// <summary>
        /// Replaces the bitmap and Uri of the item at index nId; an index outside 0 to Count-1 is
        /// rejected inside the worker, which then changes nothing.
        /// </summary>
        public void refreshSingleBitmap(int nId, BitmapSource bitmap, Peru.Uri uri)
        {
            // cancel any previous thread running
            CancelThreads();

            // create new thread
            m_SingleItemRefreshWorker = new AshBackgroundWorker();
            m_SingleItemRefreshWorker.DoWork += RefreshSingleItemThread;
            m_SingleItemRefreshWorker.WorkerSupportsCancellation = true;

            ThreadSingleInfoStruct tis = new ThreadSingleInfoStruct();
            tis.m_nId = nId;
            // The item receives a clone of bitmap, not the caller's instance.
            tis.m_Bitmap  = bitmap.Clone();
            tis.m_Uri = uri;
            m_SingleItemRefreshWorker.RunWorkerAsync(tis);
            m_SingleItemRefreshWorker.RunWorkerCompleted += m_MultiListWorkers_RunWorkerCompleted;
        }

        /// <summary>
        /// Swaps bitmaps and Uris into the existing items by position; the worker ends without
        /// changes unless both lists have exactly as many entries as the collection.
        /// </summary>
        public void refreshMultipictureBitmaps(List<BitmapSource> bitmaps, List<Peru.Uri> uris)
        {
            // cancel any previous thread running
            CancelThreads();

            // create new thread
            m_MultiListRefreshWorker = new AshBackgroundWorker();
            m_MultiListRefreshWorker.DoWork += RefreshMultiFileListThread;
            m_MultiListRefreshWorker.WorkerSupportsCancellation = true;

            ThreadInfoStruct tis = new ThreadInfoStruct();
            // ToArray snapshots the lists, so later changes to the caller's lists do not reach the
            // worker.
            tis.m_Bitmaps = bitmaps.ToArray();
            tis.m_Uris = uris.ToArray();
            m_MultiListRefreshWorker.RunWorkerAsync(tis);
            m_MultiListRefreshWorker.RunWorkerCompleted += m_MultiListWorkers_RunWorkerCompleted;
        }

        private void FillMultiFileListThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker thread = (BackgroundWorker)sender;
            ThreadInfoStruct tis = (ThreadInfoStruct)e.Argument;

            // Stops at the shorter of the two arrays, so 5 bitmaps and 3 Uris add only 3 items.
            for (int i = 0; i < Math.Min(tis.m_Bitmaps.Length, tis.m_Uris.Length); i++)
            {
                var item = new MultiPreviewItem(tis.m_Bitmaps[i]);
                item.imageUri = tis.m_Uris[i];

                // Invoke blocks until the delegate has run, so items are added one at a time in
                // array order.
                multiPictureViewerListBox.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate ()
                    {
                        if (thread.CancellationPending)
                            return;

                        m_multiPicItems.Add(item);
                    }
                ));
            }
        }

        private void RefreshMultiFileListThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker thread = (BackgroundWorker)sender;
            ThreadInfoStruct tis = (ThreadInfoStruct)e.Argument;

            // With 4 items, 4 bitmaps and 4 Uris the loop runs; 4 bitmaps with 3 Uris ends the
            // worker with no change.
            if (tis.m_Bitmaps.Length != m_multiPicItems.Count ||
                tis.m_Uris.Length != m_multiPicItems.Count)
            {
                thread.CancelAsync();
                return;
            }

            int count = 0;
            // count is captured by the delegate, but because Invoke is synchronous each delegate
            // reads it before the increment below.
            while (count < m_multiPicItems.Count)
            {
                multiPictureViewerListBox.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate ()
                    {
                        if (thread.CancellationPending)
                            return;

                        m_multiPicItems[count].imageObject = tis.m_Bitmaps[count];
                        m_multiPicItems[count].imageUri = tis.m_Uris[count];
                    }
                ));
                count++;
            }
        }

        private void RefreshSingleItemThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker thread = (BackgroundWorker)sender;
            ThreadSingleInfoStruct tis = (ThreadSingleInfoStruct)e.Argument;

            // With 3 items, nId 0 to 2 is accepted, while -1 or 3 ends the worker.
            if (tis.m_nId < 0 || tis.m_nId >= m_multiPicItems.Count)
            {
                thread.CancelAsync();
                return;
            }

            multiPictureViewerListBox.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate ()
                {
                    if (thread.CancellationPending)
                        return;

                    m_multiPicItems[tis.m_nId].imageObject = tis.m_Bitmap;
                    m_multiPicItems[tis.m_nId].imageUri = tis.m_Uri;
                }
            ));
        }


        /// <summary>
        /// Rebuilds the list from scratch on a new fill worker.
        /// </summary>
        public void setMultipictureBitmaps(List<BitmapSource> bitmaps, List<Peru.Uri> uris)
        {
            // Only counts are compared: if the list already holds as many items as there are
            // bitmaps, nothing is replaced even when the bitmaps differ.
            if (m_multiPicItems.Count == bitmaps.Count)
                return; // nothing to do

            // cancel any previous thread running
            CancelThreads();

            // Cleared on the calling thread before the fill worker starts, so new items are
            // appended to an empty list.
            m_multiPicItems.Clear();

            // cancel other threads
            if (m_MultiListFillWorker != null)
                m_MultiListFillWorker.CancelAsync();

            // create new thread
            m_MultiListFillWorker = new AshBackgroundWorker();
            m_MultiListFillWorker.DoWork += FillMultiFileListThread;
            m_MultiListFillWorker.WorkerSupportsCancellation = true;

            ThreadInfoStruct tis = new ThreadInfoStruct();
            tis.m_Bitmaps = bitmaps.ToArray();
            tis.m_Uris = uris.ToArray();
            m_MultiListFillWorker.RunWorkerAsync(tis);
            m_MultiListFillWorker.RunWorkerCompleted += m_MultiListWorkers_RunWorkerCompleted;
        }

        /// <summary>
        /// Handles completion of all three workers and resets the field that still holds the
        /// sender, so a newer worker stays reachable for CancelThreads. If HandleUpdateEnable
        /// throws, the exception is logged and the fields keep their values.
        /// </summary>
        private void m_MultiListWorkers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // update button and controls
                MainWindow.Instance.HandleUpdateEnable();

                // this thread is finished
                if (m_MultiListFillWorker == sender)
                    m_MultiListFillWorker = null;

                // this thread is finished
                if (m_MultiListRefreshWorker == sender)
                    m_MultiListRefreshWorker = null;

                // this thread is finished
                if (m_SingleItemRefreshWorker == sender)
                    m_SingleItemRefreshWorker = null;
            }
            catch (Exception ex)
            {
                log.Exception(ex);
            }
        }

        /// <summary>
        /// Argument for the fill and refresh workers; element i of each array belongs to item i.
        /// </summary>
        private struct ThreadInfoStruct
        {
            public BitmapSource[] m_Bitmaps;
            public Peru.Uri[] m_Uris;
        }

        /// <summary>
        /// Argument for the single-item worker: target index plus its new bitmap and Uri.
        /// </summary>
        private struct ThreadSingleInfoStruct
        {
            public int m_nId;
            public BitmapSource m_Bitmap;
            public Peru.Uri m_Uri;
        }

        /// <summary>
        /// Returns null for an empty list, otherwise the Uri of the first item.
        /// </summary>
        public Peru.Uri GetFirstItemUri()
        {
            if (m_multiPicItems.Count == 0)
                return null;

            return m_multiPicItems[0].imageUri;
        }
    }
}
