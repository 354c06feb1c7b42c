/*
 * Turns a raw H.264 stream file into an MP4 in two stages. MakeEraseSEIFile3 copies the input to
 * filePath + ".tmp" without its SEI units and builds the output name from a "timestamp = " field.
 * ConvertFile then runs ffmpeg.exe from the application folder to repackage that copy without
 * re-encoding, waits for the process to end, sorts its error output into a RETURN_CODE and deletes
 * the copy. ConvertCancel runs on another thread and stops both stages through the shared flags
 * procEnd and procCancel. MakeEraseSEIFile and MakeEraseSEIFile2 are other SEI strippers that
 * write fileName + "tmp.264"; ConvertFile calls only the third one.
 */
using System;
using System.Windows.Forms;

namespace MP4Convert
{
    using System.IO;
    using System.Diagnostics;
    using System.Text;

    class H264ES2FFmpeg
    {
        private const String H264TYPE = "264";

        //MP4の処理関係
        private Process processFFmpeg = null;
        /// <summary>
        /// Set by processFFmpeg_Exited or by ConvertCancel, and polled by ConvertFile's wait loop.
        /// It is reset before each ffmpeg start.
        /// </summary>
        private bool procEnd = false;
        /// <summary>
        /// Reset at the start of each stripper and set by ConvertCancel; it is checked once per
        /// read and again in ConvertFile after stripping.
        /// </summary>
        private bool procCancel = false;
        public enum RETURN_CODE
        {
            SUCCESS = 0,                    //変換成功
            UNKNOWN_FORMAT = 1,             //不明なフォーマット
            OTHER_ERRORS = 2,               //その他のエラー
        };

        /// <summary>
        /// Returns SUCCESS, UNKNOWN_FORMAT or OTHER_ERRORS. Declining the overwrite prompt also
        /// returns SUCCESS, unless deleting the temporary file fails. A cancel during the copy
        /// returns OTHER_ERRORS.
        /// </summary>
        public RETURN_CODE ConvertFile(String filePath,String outputFolder)
        {
            System.Console.WriteLine("Convert start");
            RETURN_CODE ret = RETURN_CODE.SUCCESS;

            //変換した一時ファイル名を決める（拡張子を付ける）
            String outputPath = String.Empty;                           //一時ファイル名

            try
            {
                // Must match the file MakeEraseSEIFile3 writes (fileName + ".tmp"), because it is
                // both ffmpeg's input and the file deleted at the end. It is set before the strip,
                // so a failure during the strip still leaves a path to delete.
                outputPath = filePath + ".tmp";

                String newFilename = MakeEraseSEIFile3(filePath);//1回目
                // A copy cut short by ConvertCancel is not remuxed; the catch below returns
                // OTHER_ERRORS and the copy is deleted.
                if (procCancel == true)
                {
                    throw new OperationCanceledException();
                }
                // For example, a returned "X.mp4" becomes "RECDATEX.mp4". When no timestamp was
                // found the stripper returns null and the name is just "RECDATE"; "-f mp4" still
                // sets the container.
                newFilename = "RECDATE" + newFilename;
                String outputFilename = System.IO.Path.Combine(outputFolder, newFilename);

                //ファイルが存在するならば上書きするか確認する
                if (System.IO.File.Exists(outputFilename))
                {
                    System.Windows.Forms.DialogResult doOverwrite;
                    doOverwrite = System.Windows.Forms.MessageBox.Show(
                        newFilename + "がすでに存在します。\n上書きしますか？",
                        "",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Exclamation,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2);

                    // The default button is No (Button2). Yes goes on to ffmpeg, whose -y flag
                    // then overwrites the file.
                    switch (doOverwrite)
                    {
                        case System.Windows.Forms.DialogResult.Yes:
                            break;
                        case System.Windows.Forms.DialogResult.No:
                            try
                            {
                                System.IO.File.Delete(outputPath);
                            }
                            catch (Exception)
                            {
                                ret = RETURN_CODE.OTHER_ERRORS;
                            }
                            // This return skips the cleanup at the end of the method, which is why
                            // the temporary copy is deleted just above.
                            return ret; //拒否されたら何もせず戻る
                    }
                }

                // "-vcodec copy" copies the video stream without re-encoding, "-f mp4" forces the
                // MP4 container, and "-y" overwrites without asking on the console. The quotes
                // keep paths with spaces as single arguments.
                String args = "-i \"" + outputPath
                    + "\" -vcodec copy -f mp4 -y \"" + outputFilename + "\"";

                //ffmpeg.exeの起動情報
                processFFmpeg = new Process();
                // Cleared before the start so that a true left over from the previous file does
                // not end this wait at once.
                procEnd = false;
                processFFmpeg.StartInfo.FileName = Application.StartupPath + @"\ffmpeg.exe";
                processFFmpeg.StartInfo.CreateNoWindow = true;
                processFFmpeg.StartInfo.UseShellExecute = false;
                // ffmpeg writes its log to standard error, and the result below is judged from
                // that text.
                processFFmpeg.StartInfo.RedirectStandardError = true;
                processFFmpeg.Exited += new EventHandler(processFFmpeg_Exited);
                // Without this the Exited event is not raised and the wait loop would only end
                // through ConvertCancel.
                processFFmpeg.EnableRaisingEvents = true;

                
                //ffmpegの標準エラー出力の内容はここに返ってくる
                string results = "";

                //処理を開始
                processFFmpeg.StartInfo.Arguments = args;
                processFFmpeg.Start();

                //標準エラー出力は処理と並行して読み取る
                System.IO.StreamReader standardError = processFFmpeg.StandardError;
                // The error stream is drained on a separate task while this thread polls, so
                // ffmpeg is not held up by a full pipe.
                System.Threading.Tasks.Task<string> errorReader
                    = System.Threading.Tasks.Task.Factory.StartNew(() => standardError.ReadToEnd());

                //処理が終わるまでここで待つ
                while (true)
                {
                    // Ends when the process exits or when ConvertCancel sets the flag.
                    if (procEnd)
                        break;
                    System.Threading.Thread.Sleep(10);
                }

                //結果を読み取る
                results = errorReader.Result;

                //起動プロセスを破棄
                processFFmpeg.Dispose();

                //CR+CRがなぜか生成されるので、CR＋CRを削除してCRだけにしておく
                results = results.Replace("\r\r\n", "\n");
                // "muxing overhead" in the log means success; failing that, "Unknown format" gives
                // UNKNOWN_FORMAT, and any other log gives OTHER_ERRORS.
                if (results.IndexOf("muxing overhead") > 0)
                {
                    ret = RETURN_CODE.SUCCESS;
                }
                else
                {
                    if (results.IndexOf("Unknown format") > 0)
                    {
                        ret = RETURN_CODE.UNKNOWN_FORMAT;
                    }
                    else
                    {
                        ret = RETURN_CODE.OTHER_ERRORS;
                    }
                }
                System.Console.WriteLine("Convert end");
            }
            catch (Exception)
            {
                // Any exception, such as a missing ffmpeg.exe, an I/O error or a cancelled copy,
                // becomes OTHER_ERRORS. The temporary file is still deleted below.
                ret = RETURN_CODE.OTHER_ERRORS;
            }

            // Runs on every path except a declined overwrite, including after exceptions; a failed
            // delete turns even a successful conversion into OTHER_ERRORS.
            try
            {
                //存在する一時ファイルを消す
                System.IO.File.Delete(outputPath);
            }
            catch (Exception)
            {
                ret = RETURN_CODE.OTHER_ERRORS;
            }
            return ret;
        }

        //FFmpegの実行が終了したら呼ばれる（１）
        private void processFFmpeg_Exited(object sender, EventArgs e)
        {
            // Raised on a thread-pool thread; it only sets the flag polled by ConvertFile.
            procEnd = true;
        }

        //変換を中止する
        public void ConvertCancel()
        {
            // procEnd ends ConvertFile's wait, and procCancel stops the stripper's read loop at
            // its next pass and makes ConvertFile throw after stripping.
            procEnd = true;
            procCancel = true;
            System.Console.WriteLine("Convert cancel");
        }

        //SEIを削除する（１）
        public String MakeEraseSEIFile(string fileName)
        {
            // Cleared here, so a cancel given before this call has no effect on this strip.
            procCancel = false;

            string newFilename = fileName + "tmp.264";
            using (System.IO.FileStream fsNew
                = System.IO.File.OpenWrite(newFilename))
            using (System.IO.FileStream fs
                = System.IO.File.OpenRead(fileName))
            {
                byte[] buf = new byte[1];
                byte[] header = new byte[4];

                // Reads one byte at a time; a zero byte may begin a four-byte start code, 00 00 00
                // 01.
                while (fs.Read(buf, 0, buf.Length) > 0)
                {
                    if (procCancel == true)
                        break;
                    // Reads the next four bytes and expects 00 00 01 followed by a NAL header
                    // byte.
                    if (buf[0] == 0)
                    {
                        // Near the end of the file fewer than four bytes come back, so each seek
                        // below goes back only as far as the read went.
                        int headerSize = fs.Read(header, 0, header.Length);
                        // The low five bits of the NAL header give the unit type, and 6 is SEI.
                        // For example, 00 | 00 00 01 06 matches, and 00 | 00 00 01 65 does not,
                        // since its type is 5.
                        if (header[0] == 0 &&
                            header[1] == 0 &&
                            header[2] == 1 &&
                            (header[3] & 0x1f) == 6)
                        {
                            //SEIの後、IDRまたは非IDRのスライスが来るまで読み飛ばす
                            while (fs.Read(buf, 0, buf.Length) > 0)
                            {
                                // Each zero byte inside the SEI is tested as the start of the next
                                // unit. Only IDR (type 5) or non-IDR (type 1) slices end the skip,
                                // so other unit types after an SEI are dropped as well.
                                if (buf[0] == 0)
                                {
                                    headerSize = fs.Read(header, 0, header.Length);
                                    if (header[0] == 0 &&
                                        header[1] == 0 &&
                                        header[2] == 1)
                                    {
                                        if (
                                            (header[3] & 0x1f) == 5 || //IDR
                                            (header[3] & 0x1f) == 1    //非IDR
                                        )
                                        {
                                            // Writes the zero byte and the four header bytes, so
                                            // output picks up again at 00 00 00 01 and the slice
                                            // header byte.
                                            fsNew.Write(buf, 0, buf.Length);
                                            fsNew.Write(header, 0, header.Length);
                                            break;
                                        }
                                    }
                                    // Steps back over the four bytes just read, so they are
                                    // examined again one at a time.
                                    fs.Seek(-headerSize, System.IO.SeekOrigin.Current);
                                }
                            }
                        }
                        else
                        {
                            // Not an SEI: the four bytes are re-read on later passes, and only the
                            // zero byte is written now.
                            fs.Seek(-headerSize, System.IO.SeekOrigin.Current);
                            fsNew.Write(buf, 0, buf.Length);
                        }
                    }
                    else
                    {
                        fsNew.Write(buf, 0, buf.Length);
                    }
                }
            }
            return newFilename;
        }

        //SEIを削除する（２）
        public String MakeEraseSEIFile2(string fileName)
        {
            procCancel = false;

            string newFilename = fileName + "tmp.264";
            using (System.IO.FileStream fsNew
                = System.IO.File.OpenWrite(newFilename))
            using (System.IO.FileStream fs
                = System.IO.File.OpenRead(fileName))
            {
                // Three 10 MiB buffers: buf receives each read, buf2 holds the bytes being
                // scanned, and buf3 is scratch space for moving a tail to the front of buf2.
                byte[] buf = new byte[10485760];
                byte[] buf2 = new byte[buf.Length];
                byte[] buf3 = new byte[buf.Length];
                int readSize = 0;
                int bufSize = 0;
                int i;
                bool sei_fram = false;

                while ((readSize = fs.Read(buf, 0, buf.Length)) > 0)
                {
                    if (procCancel == true)
                        break;

                    //メモリ上のwriteとreadのバッファ受け渡し
                    Array.Copy(buf, 0, buf2, bufSize, readSize);
                    bufSize = bufSize + readSize;

                    // Looks for the start code 00 00 00 01 followed by 0x66, a header byte whose
                    // type bits give 6, SEI. The bound keeps buf2[i + 4] inside the filled part.
                    for (i = 0; i < bufSize - 4; i++)
                    {
                        //SEIを見つけたら
                        if (buf2[i + 0] == 0x00 &&
                            buf2[i + 1] == 0x00 &&
                            buf2[i + 2] == 0x00 &&
                            buf2[i + 3] == 0x01 &&
                            buf2[i + 4] == 0x66)
                        {
                            sei_fram = true;

                            //SEIより前を書き込む
                            if (i > 0)
                            {
                                // Writes everything in front of the SEI; the SEI bytes themselves
                                // are never written.
                                fsNew.Write(buf2, 0, i);
                            }

                            // The search starts after the SEI's own start code.
                            for (i++; i < bufSize; i++)
                            {
                                //次のブロックを見つけたら
                                if (buf2[i + 0] == 0x00 &&
                                    buf2[i + 1] == 0x00 &&
                                    buf2[i + 2] == 0x00 &&
                                    buf2[i + 3] == 0x01)
                                {
                                    // Moves the next unit to the front of buf2 by way of buf3.
                                    // After i = 0 the loop's i++ resumes the scan at 1, past that
                                    // unit's own start code.
                                    Array.Copy(buf2, i, buf3, 0, bufSize - i);
                                    Array.Copy(buf3, 0, buf2, 0, bufSize - i);
                                    bufSize = bufSize - i;
                                    i = 0;
                                    sei_fram = false;
                                    break;
                                }
                            }

                            //同一バッファ内にブロックが発見されなかったとき
                            if (sei_fram == true)
                            {
                                // No later start code in this chunk: the loop has left i equal to
                                // bufSize, so no bytes are kept, bufSize becomes 0 and the SEI
                                // tail in this chunk is dropped.
                                Array.Copy(buf2, i, buf3, 0, bufSize - i);
                                Array.Copy(buf3, 0, buf2, 0, bufSize - i);
                                bufSize = bufSize - i;
                                break;
                            }
                        }
                    }

                    //１フレームに１回バッファに残ったデータ削除
                    //また、ファイルへの書き込みが必要ならば、ファイルに書き込む
                    if (sei_fram == true)
                    {
                        sei_fram = false;
                    }
                    else
                    {
                        // Writes what remains after the last SEI, or the whole chunk if none was
                        // found, and empties the buffer.
                        fsNew.Write(buf2, 0, bufSize);
                        bufSize = 0;
                    }
                }
            }
            return newFilename;
        }

        //SEIを削除する（３）
        //IA-PB-PB-PBという並びのファイルに合わせたもの
        public String MakeEraseSEIFile3(string fileName)
        {
            // Stays null unless a "timestamp = " field is found near the start of the first
            // buffer.
            String output_filename = null;
            procCancel = false;

            string newFilename = fileName + ".tmp";
            using (System.IO.FileStream fsNew
                = System.IO.File.OpenWrite(newFilename))
            using (System.IO.FileStream fs
                = System.IO.File.OpenRead(fileName))
            {
                // Each read fills buf after the bytes carried over from the last pass. If the
                // carried bytes fill the whole buffer, the count is 0, Read returns 0 and reading
                // ends.
                byte[] buf = new byte[104857600];        //read-bufferは今のところ100MB
                byte[] buf2 = new byte[buf.Length];      //copy-bufferはサイズ固定
                int readSize = 0;
                int bufSize = 0;
                int i;                                  //ループカウンタ
                bool skipWrite = false;
                // unitStart marks where the pending unit begins in buf, and skipWrite tells
                // whether that pending unit is an SEI to be dropped.
                int unitStart = 0;
                // Only the first SEI triggers the search for the timestamp.
                bool first = true;

                //上からバッファにread、書き込みあればしばらく書く、残りは上に詰める
                while ((readSize = fs.Read(buf, bufSize, buf.Length - bufSize)) > 0)
                {
                    if (procCancel == true)
                        break;

                    bufSize = bufSize + readSize;
                    unitStart = 0;                      //バッファの先頭でないところの書き込み

                    i = 0;
                    // Stopping four bytes short keeps buf[i + 4] inside the filled part. A start
                    // code cut off at the end of a chunk is found on the next pass, after it moves
                    // to the front.
                    for (; i < bufSize - 4; i++)
                    {
                        //開始コードを見つけたら
                        if (buf[i + 0] == 0x00 &&
                            buf[i + 1] == 0x00 &&
                            buf[i + 2] == 0x00 &&
                            buf[i + 3] == 0x01)
                        {
                            //SEIより前を書き込む（IFrame用の非ブロックタグの書き込み）
                            if (skipWrite != true)
                            {
                                // At each start code the unit that ends here, from unitStart to i,
                                // is written unless it was an SEI.
                                fsNew.Write(buf, unitStart, i - unitStart);
                            }

                            //もし、SEIなら
                            if (buf[i + 4] == 0x66)
                            {
                                //最初の１回のみ、予約文字を解析する
                                if (first == true)
                                {
                                    byte[] recDate = new byte[17];      //日付文字列の長さは17
                                    // Scans the first 500 bytes of the buffer, not the bytes
                                    // around i. There is no break, so the last match in that range
                                    // sets the name.
                                    for (int j = 0; j < 500; j++)
                                    {
                                        if (buf[j + 0] == 0x74 && //t
                                            buf[j + 1] == 0x69 && //i
                                            buf[j + 2] == 0x6d && //m
                                            buf[j + 3] == 0x65 && //e
                                            buf[j + 4] == 0x73 && //s
                                            buf[j + 5] == 0x74 && //t
                                            buf[j + 6] == 0x61 && //a
                                            buf[j + 7] == 0x6d && //m
                                            buf[j + 8] == 0x70 && //p
                                            buf[j + 9] == 0x20 && //
                                            buf[j + 10] == 0x3d && //=
                                            buf[j + 11] == 0x20
                                            )
                                        {
                                            // Takes the 17 bytes that follow the 12-byte
                                            // "timestamp = " pattern.
                                            Array.Copy(buf, j + 12, recDate, 0, recDate.Length);
                                            output_filename = System.Text.Encoding.ASCII.GetString(recDate);
                                            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                                            {
                                                // Characters not allowed in file names become '_',
                                                // so a value containing "12:30" would yield "12_30".
                                                output_filename = output_filename.Replace(c, '_');
                                            }
                                            output_filename = output_filename + ".mp4";
                                            System.Console.WriteLine(output_filename);
                                        }
                                    }
                                    first = false;
                                }
                                // From here on, bytes up to the next start code belong to the SEI
                                // and are not written.
                                skipWrite = true;           //SEIなので書き込まない
                                unitStart = i;
                            }
                            else
                            {
                                skipWrite = false;          //SEI以外なので書き込む
                                unitStart = i;
                            }
                        }
                    }
                    //処理の終わったところまで削除する
                    Array.Copy(buf, unitStart, buf2, 0, bufSize - unitStart);
                    Array.Copy(buf2, 0, buf, 0, bufSize - unitStart);
                    bufSize = bufSize - unitStart;
                }
                // Whatever is still pending when reading ends is written unless it is an SEI unit.
                if (skipWrite != true)
                {
                    // A cancel reaches this line too, so the pending unit is written unless it is
                    // an SEI.
                    fsNew.Write(buf, 0, bufSize);
                }
            }
            // Returns only the name of the MP4 to create, not the path of the temporary copy; it
            // is null when no timestamp was found.
            return output_filename;
        }
    }
}
