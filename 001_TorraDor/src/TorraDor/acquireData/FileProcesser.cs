/*
 * Opens a file with its associated program, asks the user for a save path, and buffers rows for a
 * comma-separated export. SelfInspectionFile keeps every row in memory until save writes them all
 * to a StreamWriter. The writer is created only in open, so open must come before save, and close
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TorraDor.acquireData
{
    internal class FileProcesser
    {
        public static bool openPdf(string filePath)
        {
            bool isSuccess = false;
            try
            {
                //打开外部程序
                System.Diagnostics.Process pdfProcess = new System.Diagnostics.Process();
                // UseShellExecute lets the shell pick the program registered for the file type, so
                // any openable file works here, not only PDFs; Dispose frees the Process object
                // without ending the started program.
                pdfProcess.StartInfo.UseShellExecute = true;
                pdfProcess.StartInfo.FileName = filePath;
                pdfProcess.Start();
                pdfProcess.Dispose();
                isSuccess = true;
            }
            catch (Exception ex)
            {
                // The failure message is left in ErrorDeal.Error for the caller to show, and false
                // is returned.
                ErrorDeal.Error = ex.Message;
                isSuccess=false;
            }
            return isSuccess;
        }

        public static bool saveFilePathName(string fileName, string filter, string title, out string selectPath)
        {
            bool isSuccess = false;
            // selectPath starts empty and is set only when the dialog returns OK; empty arguments
            // keep the dialog's own defaults.
            selectPath = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            if (!string.IsNullOrEmpty(fileName)) saveFileDialog.FileName = fileName;
            if (!string.IsNullOrEmpty(filter)) saveFileDialog.Filter = filter;
            if (!string.IsNullOrEmpty(title)) saveFileDialog.Title = title;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                selectPath = saveFileDialog.FileName;
            }
            else
            {
                isSuccess = true;
            }
            return isSuccess;
        }

    }

    /// <summary>
    /// Each inner list of _data becomes one output line, with its fields joined by commas.
    /// </summary>
    internal class SelfInspectionFile
    {
        //存储分段每一行数据
        private List<List<string>> _data = new List<List<string>>();

        public SelfInspectionFile()
        {
        }

        private System.IO.StreamWriter _writer;
        public void open(string filePath) 
        {
            // Creates or overwrites the file at filePath; this writer is the one save writes to
            // and close releases.
            _writer = new System.IO.StreamWriter(filePath);
        }

        public bool save()
        {
            bool isSuccess = false;
            try
            {
                // Every stored row is written on each call, and rows stay in _data afterwards, so
                // two saves write the rows twice.
                foreach (var row in this._data)
                {
                    _writer.WriteLine(String.Join(",", row));
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        public void close()
        {
            // Close flushes buffered text to disk, so rows from save may not be in the file until
            // this runs.
            _writer.Close();
        }

        public bool addFirstSegment(string segmentName)
        {
            bool isSuccess = false;
            try
            {
                List<string> firstSeg = new List<string>();
                firstSeg.Add(segmentName);
                this._data.Add(firstSeg);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                isSuccess = false;
            }
            return isSuccess;
        }

        public bool addSecondSegment(List<string> segmentName)
        {
            bool isSuccess = false;
            try
            {
                // The list is stored by reference, so later changes the caller makes to it show up
                // in the saved line.
                this._data.Add(segmentName);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public bool addRecord(List<string> record)
        {
            bool isSuccess = false;
            try
            {
                this._data.Add(record);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }
            return isSuccess;
        }


    }
}
