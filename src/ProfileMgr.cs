/*
 * Reads and edits INI-style text files made of bracketed section headers and key=value lines,
 * matching section and key names without regard to case. Lookups and edits go through Search,
 * which walks the open stream byte by byte and leaves three shared fields describing where it
 * stopped: WorkBuffer holds the line, DummyLength its byte length and hit_section whether the
 * wanted section was seen. The editing methods cut the file text around that line with ReadStr1,
 * seeks and ReadToEnd, then close the stream and rewrite the whole file through UpDateProfileAll.
 * Because of this shared state, calls on one instance must not overlap.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace ByrToBmp
{
	/// <summary>
	/// .Net用の ini ファイル操作クラス。テーブル名、キー名は大文字小文字の区別はありません。
	/// </summary>
	public class ProfileMgr
	{
		/// <summary>
		/// Search sets this when it passes the wanted section header during a key search. After a
		/// miss, WritePrivateProfileString uses it to choose between inserting into that section
		/// and appending a new one.
		/// </summary>
		private bool hit_section;
		/// <summary>
		/// Holds the last line read by Search or SearchStr, trimmed. After a hit, callers take the
		/// key's value from it.
		/// </summary>
		private string WorkBuffer = "";
		//蓄積用
		private int DummyLength;
		/// <summary>
		/// Encoding.Default for the writers, without a byte-order mark: under Mono it is UTF-8
		/// with one, which would land in front of each appended section and each rewrite.
		/// </summary>
		private static readonly Encoding WriteEncoding =
			Encoding.Default is UTF8Encoding ? new UTF8Encoding(false) : Encoding.Default;

		// コンストラクタ
		public ProfileMgr()
		{
		}

		#region searchStr;テキスト検索

		/// <summary>
		/// IniFileを検索
		/// </summary>
		/// <param name="s_section">section</param>
		/// <param name="s_key">キー</param>
		/// <param name="s_file">検索ファイル</param>
		/// <param name="fs">ファイルストリーム</param>
		/// <returns>見つかったかbool</returns>
		private bool Search(string s_section, string s_key, string s_file, FileStream fs)
		{

			// Reads from the stream's current position, one line per pass, and tracks whether the
			// current section is the wanted one. On a key hit it returns true and leaves fs just
			// past that line, with WorkBuffer and DummyLength describing the line. With s_key null
			// it returns true as soon as the section header has been read.
			bool i_flag = true;

			if (hit_section)
			{
				hit_section =false;
			}

			//セクションにHITしているか
			//フィアルドにHITしているか
			bool mch = false;
			if(File.Exists(s_file))
			{
				//一致しているか
				//1行ずつ読む
				while(true)
				{
					//iniファイルのサイズを調べて必要な容量を予約
					//日本語の文字が入っていてもいいように
					byte[] ReadBuffer = new byte[1024];
					// Each line is read one byte at a time into a 1024-byte buffer and decoded
					// with the system default code page. A longer line throws, and each public
					// caller turns that into its failure value.
					Encoding enc = Encoding.Default;
					// 1行読む
					int j = 0;	//j バイト読み込んだ
					//改行コードまで読んでReadBufferに
					int fs_read = 0;
					while(true)
					{
						// The inner loop stops at a byte that decodes to a line feed, at the end
						// of the stream, or when the line's first byte is NUL.
						fs_read = fs.Read(ReadBuffer, j, 1);
						//改行コードチェック
						if (enc.GetString(ReadBuffer,j,1).EndsWith("\n") ||
							fs_read == 0 || ReadBuffer[0] == 0 )
						{ 
							break; 
						}
						j++;
					}
					// j+1 bytes are decoded, so the line feed is included until Trim removes it.
					// DummyLength keeps the raw count so the line can be stepped over or backed
					// out of later, e.g. 'x=1\r\n' gives j=4 and DummyLength 5.
					WorkBuffer = enc.GetString(ReadBuffer,0,j+1);

					//蓄積用
					DummyLength = j+1;


					WorkBuffer = WorkBuffer.Trim();
					// At end of stream the unread slot at index j is still zero, so the text ends
					// in NUL. The NUL is stripped and DummyLength drops to j, the bytes actually
					// read. An empty final read leaves WorkBuffer as '\0', which ends the search
					// with false.
					if (fs_read == 0 && WorkBuffer.Length > 1) 
					{
						DummyLength = j ;
						//\0が最後にあるかもしれないから
						WorkBuffer = WorkBuffer.TrimEnd(new char[] {'\0'});
					}

					if (WorkBuffer == "\0") { 
						//検索文字列に一致するキーが見つからない
						i_flag = false;
						return i_flag;
					}
					// A header line turns mch on only when its trimmed name matches s_section
					// ignoring case, and off otherwise. The name is taken as everything between
					// the line's first and last characters.
					if(WorkBuffer!=null && WorkBuffer.StartsWith("["))
					{
						string WorkBufferSection = WorkBuffer.Substring(1,WorkBuffer.Length-2);
						WorkBufferSection = WorkBufferSection.Trim();
						if(string.Compare(s_section,WorkBufferSection,true) == 0)
						{
							// A null key asks for the section alone, as
							// DeletePrivateProfileSection does, and fs then sits just after the
							// header line.
							if(s_key == null)
							{
								//s_key = null 次の行が[sectionで始まっている場合は
								//その行までファイルポインタの位置を変更
								return i_flag;
							}else
							{
								// hit_section stays true even when the key is never found, which
								// is exactly what WritePrivateProfileString checks after a miss.
								hit_section = true;
								mch = true;
							}
						} else
						{
							mch = false;
						}
					}
					if (mch)// mch_section == true
					{
						//iniファイルのキーと値の部分をデリミタ(=)から分割
						if(!WorkBuffer.StartsWith("["))
						{
							string f__Buf = "";
							// The key is the trimmed text before the first '='. A line with no '='
							// that equals s_key exactly, compared case-sensitively here, is
							// rewritten as 'key=' with an empty value.
							if(WorkBuffer.IndexOf("=")>0)
							{
								f__Buf = WorkBuffer.Substring(0,WorkBuffer.IndexOf("="));
							}
							else if(WorkBuffer.Equals(s_key))
							{
								f__Buf = s_key;
								WorkBuffer = f__Buf + "=";
							}
							f__Buf = f__Buf.Trim();
							// The key comparison ignores case. Breaking out returns true with
							// WorkBuffer and DummyLength describing this line.
							if (string.Compare(s_key, f__Buf, true) == 0)
							{
								//Key(=左部)が検索文字列と合っているなら
								break;
							}
						}
					}
				}
				//i_flagをtrueにしてループを抜ける
				return i_flag;
			}
			else
			{
				//ファイルが見つからない
				i_flag = false;
			}
			return i_flag;
		}
		#endregion

		#region GetPrivateProfileSection [Section] 以下のデータを入手
		/// <summary>
		/// ini ファイルからキーの値を読み込む。
		/// Win32 API の GetPrivateProfileInt と同等のもの。
		/// </summary>
		/// <param name="s_section">ini ファイルのテーブル名</param>
		/// <param name="s_key">テーブル内のキー名</param>
		/// <param name="ri_default">読み込みが失敗した場合に返される値</param>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>読み込んだ値</returns>
		public int GetPrivateProfileInt(string s_section, string s_key, int ri_default, string s_file)
		{
			// The value is whatever follows the first '=', trimmed and parsed, e.g. 'Width = 640'
			// gives 640. A missing file, section or key, or text like 'abc', gives ri_default
			// because every exception falls to the catch.
			int r_value = ri_default;
			try
			{
				using(FileStream fs = new FileStream(s_file,FileMode.Open,FileAccess.Read,FileShare.Read))
				{
					bool i_flag = Search (s_section,s_key,s_file,fs);
					if(i_flag)
					{
						int start = WorkBuffer.IndexOf("=");
						int length = WorkBuffer.Length;
						//= の求まった位置とトータルｎ文字数で右部抜き出し
						string r_buffer = WorkBuffer.Substring(start+1 ,length-start-1);
						r_buffer = r_buffer.Trim();
						r_value = int.Parse(r_buffer);
					}
				}
			}
			catch(Exception)
			{
				r_value = ri_default;
			}
			return r_value;
		}

		/// <summary>
		/// ini ファイルからキーの値を読み込む。
		/// Win32 API の GetPrivateProfileString と同等のもの。
		/// </summary>
		/// <param name="s_section">ini ファイルのテーブル名</param>
		/// <param name="s_key">テーブル内のキー名</param>
		/// <param name="rs_default">読み込みが失敗した場合に返される値</param>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>読み込んだ値</returns>
		public string GetPrivateProfileString(string s_section, string s_key, string rs_default, string s_file)
		{
			// Same lookup as GetPrivateProfileInt, without parsing. 'Name= a b ' yields 'a b', and
			// a key line with no '=' yields an empty string.
			string r_value = rs_default;
			try
			{
				using(FileStream fs = new FileStream(s_file,FileMode.Open,FileAccess.Read,FileShare.Read))
				{
					bool i_flag = Search (s_section,s_key,s_file,fs);
					if(i_flag)
					{
						int start = WorkBuffer.IndexOf("=");
						int length = WorkBuffer.Length;
						//= の求まった位置とトータルｎ文字数で右部抜き出し
						r_value = WorkBuffer.Substring(start+1 ,length-start-1);
						r_value = r_value.Trim();
					}
				}
			}
			catch(Exception)
			{
				r_value = rs_default;
			}
			return r_value;
		}
		#endregion

		#region Add Profile
		/// <summary>
		/// ini ファイルに文字列を書き込む。
		/// Win32 API の WritePrivateProfileString と同等のもの。
		/// </summary>
		/// <param name="s_section">ini ファイルのテーブル名</param>
		/// <param name="s_key">テーブル内のキー名</param>
		/// <param name="s_addstr">書き込む値</param>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>成功=true，失敗=false</returns>
		public bool WritePrivateProfileString(string s_section, string s_key, string s_addstr, string s_file)
		{
			// Three cases follow the search. If the key exists, its line is rewritten. If the
			// section exists without the key, the new line goes right after the header. If neither
			// exists, a new section is appended at the end.
			bool r_status = false;
			try
			{
				// OpenOrCreate creates a missing file. The reader and writer share fs, and
				// ReadToEnd starts at whatever position the seeks set only because the reader has
				// not read anything before that call.
				using(FileStream fs = new FileStream(s_file,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.Read))
				using(StreamReader sr = new StreamReader(fs,Encoding.Default))
				using(StreamWriter sw = new StreamWriter(fs,WriteEncoding))
				{
					//ファイルポインタが、s_sectionの行を指している
					r_status = Search (s_section,s_key,s_file,fs);
					if(r_status)
					{
						//s_keyが見つかった場合
						string n_str1,n_str2,n_str3,Full_Text;
						// ReadStr1 takes every byte before the key line and leaves fs at the start
						// of that line. The forward seek by DummyLength then skips the old line,
						// so ReadToEnd gets only what follows. For example,
						// '[A]\r\nx=1\r\ny=2\r\n' with x set to 5 becomes '[A]\r\n' + 'x=5\r\n' +
						// 'y=2\r\n'.
						n_str1 = ReadStr1(fs);
						//s_keyの左辺側を入手
						//value側を変更
						n_str2 = WorkBuffer.Substring(0,WorkBuffer.IndexOf("=")+1);
						// The left side keeps its original spelling and spacing up to '='. Only
						// the value is replaced, and the line always ends with CRLF.
						n_str2 = n_str2+s_addstr + "\r\n";
						fs.Seek(DummyLength, SeekOrigin.Current);
						//現在のストリームから残りを読み込む
						n_str3 = sr.ReadToEnd();
						//ごみが残るので
						sw.Close();
						// The streams are closed before UpDateProfileAll reopens the file with
						// Truncate, so the whole file is rewritten rather than patched in place.
						sr.Close();
						fs.Close();
						//変更前と変更後と変更行の下の文字列を結合
						Full_Text = n_str1+n_str2+n_str3;
						//ファイルに書き込み
						UpDateProfileAll (s_file,Full_Text);
					}else
					{
						//s_sectionが指定されているが、s_keyが見つからない場合
						if(hit_section)
						{
							//目的のセクションを見つけ次の行の位置を計算
							SearchStr(true,s_section, fs);
							// SearchStr leaves fs just past the section header, so the bytes up to
							// here are the text before the insertion point and the new key becomes
							// the first line of the section.
							int CountReadByte = (int)fs.Position;
							//そこまでのByte数分の領域を確保
							byte[] ReadBuffer = new byte[CountReadByte];
							fs.Seek(0,SeekOrigin.Begin);
							fs.Read(ReadBuffer,0,CountReadByte);

							//文字列に直し
							System.Text.Encoding enc = System.Text.Encoding.Default;
							string n_strings1  = enc.GetString(ReadBuffer);
							// The reader continues from CountReadByte because the raw Read above
							// left fs at that position.
							string n_strings_r = sr.ReadToEnd();
							//ごみ処理
							sw.Close();
							sr.Close();
							fs.Close();
							//新しく書き込む、KeyとValue値の行
							string InsertStr = s_key + "=" + s_addstr + "\r\n";
							//変更前と変更後と変更行の下の文字列を結合
							string n_strings3 = n_strings1 + InsertStr + n_strings_r;
							UpDateProfileAll (s_file,n_strings3);
							r_status = true;
						}else 
						{
							//目的のセクションは見つからなかったら最後の行に新しい行の追加
							fs.Seek(0, SeekOrigin.End);
							//何も記載がなかったら、ファイルをカレントにすると
							//ファイルポインタの位置が「-1」になるので別処理
							//ポインタの位置が0出ないときは -1して、末端の文字を調べ
							//1行空けるか空けないかを選ぶ	
							if (fs.Position != 0)
							{
								// Backing up one byte lets ReadByte check whether the file already
								// ends with a line feed (byte 10). If it does not, or the file is
								// empty and ReadByte gives -1, a line break is written first so
								// the header starts on its own line.
								fs.Position = fs.Length-1;
							}
							//末端は改行か
							if (fs.ReadByte()==10)
							{
								// ReadByte has left fs at the end of the file, so the writer
								// appends there. Each WriteLine ends with Environment.NewLine, and
								// the text reaches the file when sw is disposed.
								sw.WriteLine("[" + s_section + "]");
							}else
							{
								//改行の位置の記号を入れる
								sw.WriteLine("");
								sw.WriteLine("[" + s_section + "]");
							}
							sw.WriteLine(s_key + "=" + s_addstr);
							r_status = true;
						}
					}
				}
			}
			catch(Exception)
			{
				// Any exception, such as a line longer than the read buffer or a file that cannot
				// be opened, makes the method return false.
				r_status = false;
			}
			return r_status;
		}
		#endregion

		#region Delete Profile
		/// <summary>
		/// ini ファイルからテーブルを削除する。
		/// Win32 API の WritePrivateProfileSection(,nul,) と同等のもの。
		/// </summary>
		/// <param name="s_section">ini ファイルのテーブル名</param>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>成功=true，失敗=false</returns>
		public bool DeletePrivateProfileSection(string s_section, string s_file)
		{
			// Removes the header and every line up to the next header by splitting the file text
			// around them and rewriting the file.
			bool r_status = false;
			try
			{
				using(FileStream fs = new FileStream(s_file,FileMode.Open,FileAccess.ReadWrite,FileShare.Read))
				using(StreamReader sr = new StreamReader(fs,Encoding.Default))
				{
					// With a null key, Search stops right after the header line and sets
					// DummyLength to that line's byte count.
					r_status = Search (s_section,null,s_file,fs);
					// ReadStr1 keeps the text before the header. SearchStr then steps over the
					// header and stops after reading the next header line, and the backward seek
					// by that line's length puts the reader at its start so the following section
					// survives. At end of file that length is 0, so nothing is kept after the
					// removed section.
					if (r_status)
					{
						//削除の場合
						//==検索文字列より前の文字列を(改行文字を取り除かず)
						//s1に格納
						string n_str1 = ReadStr1(fs);
						//次の行から
						SearchStr(false, s_section, fs);

						//[」が見つかってもそのままでは返さず次の行から[」までの行を見る
						fs.Seek(-DummyLength, SeekOrigin.Current);
						//検索文字列より後の文字列を(改行文字を取り除かず)s3に格納
						string n_str3 = sr.ReadToEnd();
						sr.Close();fs.Close();
						//検索文字列の記載（削除対象部から）の始まり以降を表示して、ファイル更新argsに変更
						//==変更前と変更後と変更行の下の文字列を結合
						string n_str4;
						// A remainder that is a lone line feed is dropped instead of being
						// appended.
						if (n_str3 != "\n")
						{
							n_str4 = n_str1 + n_str3;
						}else
						{
							n_str4 = n_str1;
						}
						//ファイルに書き込み
						UpDateProfileAll (s_file,n_str4);
					}
				}
			}
			catch(Exception)
			{
				r_status = false;
			}
			return r_status;
		}

		/// <summary>
		/// ini ファイルから全てのテーブルを削除する。
		/// </summary>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>成功=true，失敗=false</returns>
		public bool DeleteAllPrivateProfileSection(string s_file)
		{
			// A missing file returns false without scanning. Otherwise every header name is
			// collected first and the sections are deleted one by one, each call reopening and
			// rewriting the file, and the result is false if the scan or any deletion fails.
			if (!File.Exists(s_file)) { return false; }//missing file
			//すべてのsectionを含むコレクション
			StringCollection SectionNames = new StringCollection();
			bool r_status = false;
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(s_file,Encoding.Default);
				string sTmp;
				//何かを読み込んでいる限り、ごにょごにょ
				while((sTmp = sr.ReadLine()) != null)
				{
					//大半は実施せず、[」が行先頭にある場合のみ、取り除き
					//データは配列へ格納
					if (SpritSectionString(ref sTmp))
					{
						SectionNames.Add(sTmp);
					}
				}
				r_status = true;
			}
			catch(Exception)
			{
				r_status = false;
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}
			}
			// The reader is closed before this loop because each deletion opens the file for
			// writing.
			foreach (string wSection in SectionNames)
			{
				if (!DeletePrivateProfileSection(wSection,s_file)) { r_status = false; }
			}
			return r_status;
		}

		/// <summary>
		/// ini ファイルからキーを削除する。
		/// </summary>
		/// <param name="s_section">ini ファイルのテーブル名</param>
		/// <param name="s_key">ini ファイルのキー名</param>
		/// <param name="s_file">ini ファイルの名前</param>
		/// <returns>成功=true，失敗=false</returns>
		public bool DeletePrivateProfileKey(string s_section, string s_key, string s_file)
		{
			bool r_status = false;
			try
			{
				using(FileStream fs = new FileStream(s_file,FileMode.Open,FileAccess.ReadWrite,FileShare.Read))
				using(StreamReader sr = new StreamReader(fs,Encoding.Default))
				{
					r_status = Search (s_section,s_key,s_file,fs);
					if (r_status)
					{
						// Cuts out exactly the key's line: the bytes before it come from ReadStr1,
						// and everything after it is read once fs moves past its DummyLength
						// bytes. A missing key returns false and leaves the file unchanged.
						string n_str1 = ReadStr1(fs);
						fs.Seek(DummyLength, SeekOrigin.Current);
						//検索文字列より後の文字列を(改行文字を取り除かず)s3に格納
						string n_str3 = sr.ReadToEnd();
						sr.Close();fs.Close();
						//検索文字列の記載（削除対象部から）の始まり以降を表示して、
						//ファイル更新
						string n_str4;
						//変更前と変更後と変更行の下の文字列を結合
						n_str4 = n_str1 + n_str3;
						//ファイルに書き込み
						UpDateProfileAll (s_file,n_str4);
					}
				}
			}
			catch(Exception)
			{
				r_status = false;
			}
			return r_status;
		}
		#endregion

		#region  SubFunction
		/// <summary>
		/// ファイルストリームから全文字列を取出し
		/// </summary>
		/// <param name="fs">ファイルストリーム</param>
		/// <returns>文字列</returns>
		private string ReadStr1(FileStream fs)
		{
			//検索文字列より前の文字列を(改行文字を取り除かず)s1に格納
			int CountReadByte = (int)fs.Position ;
			// Precondition: the last line read was DummyLength bytes long and ends at fs.Position.
			// This returns the file's text before that line and leaves fs at the line's first
			// byte. For example, after reading 'x=1\r\n' at bytes 5 to 9, Position 10 and
			// DummyLength 5 give bytes 0 to 4.
			byte[] ReadBuffer = new byte[CountReadByte-DummyLength];
			fs.Seek(0,SeekOrigin.Begin);
			fs.Read(ReadBuffer,0,CountReadByte - DummyLength);
			//二進数を、文字列に直す操作
			Encoding enc = Encoding.Default;
			string n_str1  = enc.GetString(ReadBuffer);
			return n_str1;
		}

		/// <summary>
		/// テキストの次行以降を全て出力出し
		/// </summary>
		/// <param name="call">呼出し主</param>
		/// <param name="s_section">セクション名</param>
		/// <param name="fs">ファイルストリーム</param>
		private void SearchStr(bool call, string s_section, FileStream fs)
		{
			// With call true it scans from the start of the file for the header of s_section. With
			// call false it first skips the DummyLength bytes of the line just read, then stops at
			// the next header of any name. Either way fs is left just after the line that stopped
			// it, and the loop also ends at end of file.
			if(call) 
			{
				fs.Seek(0,SeekOrigin.Begin);
			}else
			{
				fs.Seek(DummyLength,SeekOrigin.Current);
			}
			do {
				//日本語の文字が入っていてもいいように;
				byte[] ReadBuffer = new byte[1024];
				System.Text.Encoding enc = System.Text.Encoding.Default;
				// 1行読む
				int j = 0;	//j バイト読み込んだ数
				//改行コードまで読んでReadBufferに
				int fs_read = 0;
				while(true)
				{
					fs_read = fs.Read(ReadBuffer, j, 1);
					//改行コードチェック
					if (enc.GetString(ReadBuffer,j,1).EndsWith("\n") ||
						fs_read == 0 || ReadBuffer[0] == 0 )
					{ 
						break; 
					}
					j++;
				}
				WorkBuffer = enc.GetString(ReadBuffer,0,j+1);
				//蓄積用
				DummyLength = j+1;

				// At end of stream DummyLength becomes the j bytes actually read, which is 0 when
				// nothing was left, so a caller's backward seek then moves nothing.
				if(fs_read==0)
				{
					//終端
					DummyLength = j ;
					//終わり文字が\0だった場合取り除かれる
					if (WorkBuffer.Length > 1) 
					{
						WorkBuffer = WorkBuffer.TrimEnd(new char[] {'\0'});
					}
				}
				WorkBuffer = WorkBuffer.Trim();

				//検索された文字列が[]で囲んであるものなら
				if(WorkBuffer!=null && WorkBuffer.StartsWith("["))
				{
					if(!call)
					{
						return;//次のセクションの行まで来た
					}
					//検索された文字列が目的のセクションだったら
					string n_str2 = WorkBuffer.Substring(1,WorkBuffer.Length-2);
					n_str2 = n_str2.Trim();
					if(string.Compare(s_section,n_str2,true) == 0)
					{
						return;
					}
				}
			} while(WorkBuffer!="\0");
		}


		/// <summary>
		/// ファイルの内容を全て書き換える
		/// </summary>
		/// <param name="s_file">書き込むファイルの名前</param>
        /// <param name="WriteAllBuffer">ファイルに書き込むバッファ</param>
        private void UpDateProfileAll(string s_file, string WriteAllBuffer)
        {
            // Exceptions go on to the caller, whose catch returns false.
            // ファイルを上書きモードで開く
            using (FileStream fs =
                    new FileStream(s_file, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read))
            {
                // Uses the same text encoding as the byte-based reads, so the byte offsets
                // stay consistent.
                using (StreamWriter sw =
                        new StreamWriter(fs, WriteEncoding))
                {
                    //结合回写Ini
                    sw.Write(WriteAllBuffer);
                }
            }
        }
        #endregion

		#region Block ReadWrite 
		/// <summary>
		/// 出力
		/// </summary>
		/// <param name="s_section">書き込むプロファイルセクション名</param>
		/// <param name="SectionValues">書き込むプロファイルセクションキー/値ペア配列のコレクション</param>
		/// <param name="s_file">[Out]ファイルパス</param>
		/// <returns>true成功false失敗</returns>
		public bool GetPrivateProfileSection(string s_section, ref StringCollection SectionValues, string s_file)
		{
			// A missing file returns false without clearing SectionValues. Otherwise the
			// collection is cleared and filled with the section's raw lines, skipping empty lines
			// and lines that start with ';'.
			if (!File.Exists(s_file)) { return false; }//missing file
			SectionValues.Clear();
			bool r_status = false;
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(s_file,Encoding.Default);
				string n_strs;
				bool f_mch = false;
				//何かを読み込んでいる限り、ごにょごにょ
				while((n_strs = sr.ReadLine()) != null)
				{
					if(!f_mch)
					{
						//次に来た行が[で始まるか
						//ret_rowが[で始まれば大半は実施せず、
						string WorkBufferSection = n_strs;
						if(SpritSectionString(ref WorkBufferSection))
						{
							//比較文字列とMatch
							if(string.Compare(WorkBufferSection,s_section,true) == 0)
							{
								// f_mch turns on at the first header whose bracket content matches
								// s_section ignoring case.
								f_mch = true;
							}
						}
					}else
					{
						//読み込んでいる行のセクションが[で始まったら読み込み終了
						if(SpritSectionString(ref n_strs))
						{
							// r_status is set only for lines after the header, so a section
							// followed directly by another header or by end of file gives false
							// even though the section exists.
							break;
						}
						//StreamReader室内にいるうちは失敗しない
						r_status = true;
						//コメント行ではなくて空行でないなら
						if(!IsCommentLine(n_strs) && n_strs.Length >0)
						{
							//foundデータ配列に格納
							SectionValues.Add(n_strs);
						}
					}
				}
			}
			catch(Exception)
			{
				r_status = false;
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}
			}
			return r_status;
		}

		/// <summary>
		/// セクション名と判定されれば括弧を取り除く
		/// </summary>
		/// <param name="s_buffer">[Out]取り除かれた文字列</param>
		/// <returns>取り除かれたか</returns>
		private bool SpritSectionString(ref string s_buffer)
		{
			// A trimmed line that starts with '[' and contains ']' counts as a header, and the
			// untrimmed text between '[' and the first ']' is returned, e.g. ' [Main] ;x' gives
			// 'Main'. Without ']' the string is left as it was and false is returned.
			bool r_status = false;
			int found;
			string workBuffer = s_buffer.Trim();
			//先頭が[?
			if (workBuffer.StartsWith("["))
			{
				//]まで文字列数をカウント
				found = workBuffer.IndexOf("]");
				if (found >= 0)
				{
					//相対値でかぎかっこを取り除き
					workBuffer = workBuffer.Substring(1,found-1);
					r_status = true;
				}
			}
			if (r_status) 
			{
				s_buffer = workBuffer;
			}
			return r_status;
		}

		/// <summary>
		/// ";"から始まっているか判定
		/// </summary>
		/// <param name="s_buffer">文字列バッファ</param>
		/// <returns>";"から始まっていればtrue</returns>
		private bool IsCommentLine(string s_buffer)
		{
			// Leading whitespace is ignored, so '  ; note' counts as a comment, while a line
			// starting with '#' does not.
			string workBuffer = s_buffer.Trim();
			return workBuffer.StartsWith(";");
		}

		#endregion
	}
}
