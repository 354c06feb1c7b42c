/*
 * Lets the user pick an input folder of "*.264" files and an output folder, lists the files by
 * full path with check boxes, and converts the checked ones one after another on a background
 * thread, using the single shared H264ES2FFmpeg instance. The TextChanged handlers keep the list
 * and the "開く" buttons in step with whether the typed folder exists. button_START_Click checks its
 * inputs and then starts ThreadTask. That thread uses Invoke to run ProcStart, ItemSelect and
 * ProcEnd on the UI thread, and hands the current index to ItemSelect through the field selected.
 * The cancel button sets the cancel flag, which the worker reads after each file, and also stops
 * the file being converted through ConvertCancel.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using System.Diagnostics;

namespace MP4Convert
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Holds the worker for the current run and is replaced on each start; ProcStart disables
        /// the start button while the worker runs.
        /// </summary>
        Thread trd;
        /// <summary>
        /// Reset by button_START_Click, set by button_CANCEL_Click on the UI thread, and read by
        /// ThreadTask after each file.
        /// </summary>
        bool cancel;
        /// <summary>
        /// Index passed from ThreadTask to ItemSelect; Invoke waits until ItemSelect has run, so
        /// the value is read before the worker changes it.
        /// </summary>
        int selected;
        /// <summary>
        /// A single converter for the whole form, so ConvertCancel reaches whatever conversion
        /// ThreadTask is running.
        /// </summary>
        H264ES2FFmpeg h264es2FFmpeg = new H264ES2FFmpeg();
        public Form1()
        {
            InitializeComponent();

            //デフォルトディレクトリの設定
            string homeDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Sets the dialog's starting folder. The same dialog serves both browse buttons, so a
            // folder picked for one becomes the starting point for the other.
            if (Directory.Exists(homeDir + @"\ExportDir"))
            {
                folderBrowserDialog.SelectedPath = homeDir + @"\ExportDir";
            }else
            {
                folderBrowserDialog.SelectedPath = homeDir;
            }
            
        }

        private void button_INPUTDIR_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Assigning Text already raises textBox_INPUTDIR_TextChanged, which fills the
                // list; the clear and refill below rebuild it with the same files.
                textBox_INPUTDIR.Text = folderBrowserDialog.SelectedPath;
                checkedListBox.Items.Clear();
                // Finds only files directly in the folder, not in subfolders. The full paths
                // stored in the list are what ThreadTask passes to ConvertFile.
                string[] filePath = Directory.GetFiles(textBox_INPUTDIR.Text, "*.264");
                Console.WriteLine(filePath.Length);
                foreach (string file in filePath)
                {
                    checkedListBox.Items.Add(file);
                    Console.WriteLine(file);
                }
            }

        }

        private void button_OUTPUTDIR_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBox_OUTPUTDIR.Text = folderBrowserDialog.SelectedPath;
            }

        }

        private void button_START_Click(object sender, EventArgs e)
        {
            //入力ディレクトリの存在確認
            if (Directory.Exists(textBox_INPUTDIR.Text) == false)
            {
                // A missing input folder empties the list and returns without any message.
                button_INPUTOPEN.Enabled = false;
                checkedListBox.Items.Clear();
                return;
            }
            //リストが一件もチェックされていない場合は処理を抜ける
            int count = 0;
            // Counts the checked items only to reject a start with nothing checked.
            for (int i=0;i<checkedListBox.Items.Count;i++)
            {
                if (checkedListBox.GetItemChecked(i))
                {
                    count++;
                }
            }
            if (count==0)
            {
                MessageBox.Show("ファイルが選択されていません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //出力ディレクトリの確認
            if (Directory.Exists(textBox_OUTPUTDIR.Text) == false)
            {
                // Runs after the selection check, so with both problems the user sees the "no
                // file" message first.
                button_OUTPUTOPEN.Enabled = false;
                MessageBox.Show("出力ディレクトリがありません。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            else
            {
                button_OUTPUTOPEN.Enabled = true;
            }


            // Cleared before the worker starts, so a cancel from the previous run cannot stop this
            // one.
            cancel = false;
            trd = new Thread(new ThreadStart(ThreadTask));
            // A background thread does not keep the process alive after the form closes.
            trd.IsBackground = true;
            trd.Start();
        }

        delegate void ProcDelegate();

        /// <summary>
        /// Runs on the UI thread via Invoke. Disabling the group boxes also disables the text boxes
        /// and browse and open buttons inside them.
        /// </summary>
        private void ProcStart()
        {
            checkedListBox.Enabled = false;
            groupBox_INPUTDIR.Enabled = false;
            groupBox_OUTPUTDIR.Enabled = false;
            button_ALLSELECT.Enabled = false;
            button_ALLCANCEL.Enabled = false;
            button_START.Enabled = false;
            button_CANCEL.Enabled = true;
            this.Text = "MP4変換ツール - 変換中";
        }

        private void ProcEnd()
        {
            checkedListBox.Enabled = true;
            groupBox_INPUTDIR.Enabled = true;
            groupBox_OUTPUTDIR.Enabled = true;
            button_ALLSELECT.Enabled = true;
            button_ALLCANCEL.Enabled = true;
            button_START.Enabled = true;
            button_CANCEL.Enabled = false;

            this.Text = "MP4変換ツール";
        }

        /// <summary>
        /// Highlights the item being converted; it runs on the UI thread and reads selected.
        /// </summary>
        private void ItemSelect()
        {
            checkedListBox.SetSelected(selected, true);
        }
        private void ThreadTask()
        {

            // Invoke blocks until ProcStart is done, so the controls are locked before the first
            // file is converted.
            this.Invoke(new ProcDelegate(ProcStart));

            for (int i = 0; i < checkedListBox.Items.Count; i++)
            {
                if (checkedListBox.GetItemChecked(i))
                {
                    selected = i;
                    this.Invoke(new ProcDelegate(ItemSelect));
                    //---処理ここから
                    H264ES2FFmpeg.RETURN_CODE ret;

                    // The item text is the full path stored when the list was filled. The output
                    // folder is read again for each file.
                    ret = h264es2FFmpeg.ConvertFile(checkedListBox.Items[i].ToString(),textBox_OUTPUTDIR.Text);
                    // A file cut short by 中止 is not reported as failed.
                    if(ret != H264ES2FFmpeg.RETURN_CODE.SUCCESS && cancel == false)
                    {
                        MessageBox.Show(checkedListBox.Items[i].ToString() + "を変換できませんでした。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    
                    //---処理ここまで
                    if (cancel)
                    {
                        break;
                    }
                }
                Thread.Sleep(1);
            }


            // Reached both after the last item and after a cancel, so the controls are unlocked in
            // either case.
            this.Invoke(new ProcDelegate(ProcEnd));
        }

        private void button_ALLSELECT_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox.Items.Count; i++)
            {
                checkedListBox.SetItemChecked(i, true);
            }
        }

        private void button_ALLCANCEL_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox.Items.Count; i++)
            {
                checkedListBox.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Runs on every edit; each time the text names an existing folder the list is rebuilt,
        /// which drops all check marks.
        /// </summary>
        private void textBox_INPUTDIR_TextChanged(object sender, EventArgs e)
        {
            if (Directory.Exists(textBox_INPUTDIR.Text) == true)
            {
                button_INPUTOPEN.Enabled = true;
                string[] filePath = Directory.GetFiles(textBox_INPUTDIR.Text, "*.264");
                Console.WriteLine(filePath.Length);
                checkedListBox.Items.Clear();
                foreach (string file in filePath)
                {
                    checkedListBox.Items.Add(file);
                    Console.WriteLine(file);
                }
            }
            else
            {
                button_INPUTOPEN.Enabled = false;
                checkedListBox.Items.Clear();
            }
        }

        private void textBox_OUTPUTDIR_TextChanged(object sender, EventArgs e)
        {
            if (Directory.Exists(textBox_OUTPUTDIR.Text) == true)
            {
                button_OUTPUTOPEN.Enabled = true;
            }
            else
            {
                button_OUTPUTOPEN.Enabled = false;
            }
        }

        private void button_INPUTOPEN_Click(object sender, EventArgs e)
        {
            // Opens a File Explorer window on the folder given in the text box.
            System.Diagnostics.Process.Start("explorer.exe", textBox_INPUTDIR.Text);
        }

        private void button_OUTPUTOPEN_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", textBox_OUTPUTDIR.Text);
        }

        private void button_CANCEL_Click(object sender, EventArgs e)
        {
            // The form flag ends the loop in ThreadTask, and ConvertCancel releases the current
            // conversion.
            cancel = true;
            h264es2FFmpeg.ConvertCancel();
        }
    }
}
