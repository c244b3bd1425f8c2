/*
 * Overwrites part of a destination file, starting at a given byte offset, with the whole contents
 * of a source file. The request comes either from the command line or from the form. Main sorts
 * its arguments into switches and three positional values, builds a CFileOP (whose constructor
 * parses the address) and calls InsertFile once, then shows the result code through GetErrMsg.
 * InsertFile checks that both files exist, can back up the destination first and can require the
 * target bytes to be zero before it copies. With no arguments, Main opens the form instead, which
 * uses the same class and messages.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace AddBin
{	//这个文件的对象共有： 1/mainclass     2/FileOp Class
	/// <summary>
	/// Result codes of InsertFile. GetErrMsg turns each one into the text shown to the user.
	/// </summary>
	public enum e_IF
	{	OK						= 0,
		ERR_DEST_NOTEXIST		= 1,
		ERR_SORCE_NOTEXIST		= 2,
		ERR_DEST_SIZETOOSMALL	= 3,
		ERR_DEST_NONBLANK		= 4,
		ERR_OTHER				= 5
	}

	/// <summary>
	/// Index of each positional command-line argument in the order Main collects them: source, then
	/// address, then destination. PA_COUNT sizes the array and caps how many positional values are
	/// accepted.
	/// </summary>
	public enum t_PAR_ARG
	{	PA_SOURCE_FN	= 0,
		PA_DEST_ADD		= 1,
		PA_DEST_FN		= 2,
		PA_COUNT		= 3
	}

	public class CFileOP
	{	private string m_sourceFN;
		private string m_destFN;
		/// <summary>
		/// Byte offset in the destination where the source is written, parsed once by the public
		/// constructor.
		/// </summary>
		private int 	m_destAdd;

		private bool	m_isSwapByte	= false;
		private bool	m_isCheckZero	= false;
		private bool	m_isBackup		= false;

		private static string  BACKUP_EXTENSION	= ".bak";
		private static string HEX_HEAD1		= "0x";
		private static string HEX_HEAD2		= "0X";

		private CFileOP()	//no default constructor
		{						}
		private CFileOP(string sourceFN, string destFN, string destAdd)          
		:this(sourceFN, destFN, destAdd, false, false)
		{						}
		/// <summary>
		/// Parses destAdd at once, so a bad address throws here rather than inside InsertFile. A 0x
		/// or 0X prefix means hex and anything else means decimal, so "0x1F" and "31" both give 31.
		/// An empty string fails to parse and throws.
		/// </summary>
		public CFileOP(string sourceFN, string destFN, string destAdd, 
			bool isCheckZero, bool isBackup)
		{	m_sourceFN = sourceFN;	m_destFN = destFN;
			//turn dest add into int data type
			string add_format = destAdd.Substring(0, Math.Min(2, destAdd.Length));
			if( add_format.CompareTo(HEX_HEAD1) == 0 || add_format.CompareTo(HEX_HEAD2) == 0 )
			//Hex  Address
			{	string hexAdd = destAdd.Substring(2, destAdd.Length - 2);
				// Parsed as unsigned and then cast under checked, so a value above Int32.MaxValue,
				// such as 0x80000000, throws OverflowException instead of turning negative.
				m_destAdd	= checked((int)UInt32.Parse(hexAdd, System.Globalization.NumberStyles.HexNumber));

			}
			else			//Decimal Address
			{	m_destAdd = System.Int32.Parse(destAdd);				}

			m_isCheckZero = isCheckZero;
			m_isBackup = isBackup;

			m_isSwapByte = false;		}
		public bool SwapByte{	set { m_isSwapByte = value; }	}
		//file operate
		public e_IF InsertFile()
		{	
			// Any exception raised inside, including I/O failures during the blank check or the
			// copy, is printed to the console and returned as ERR_OTHER rather than thrown to the
			// caller.
			try	
			{
				//source file exist?
				if(false == System.IO.File.Exists(m_sourceFN))
				{	return e_IF.ERR_SORCE_NOTEXIST;	}
				if(false == System.IO.File.Exists(m_destFN))
				{	return e_IF.ERR_DEST_NOTEXIST;	}
				// The backup is taken before the blank check and before any write, so it always
				// holds the untouched dest. "img.bin" is copied to "img.bin.bak". If it fails,
				// nothing is written and the caller sees ERR_OTHER.
				if(m_isBackup)
				{	try
					{
						string bkFn = "";
						bkFn = m_destFN + BACKUP_EXTENSION;
						if(true == System.IO.File.Exists(bkFn))		{System.IO.File.Delete(bkFn);}
						System.IO.File.Copy(m_destFN, bkFn, false);  
					}	
					catch(Exception )
					{	return e_IF.ERR_OTHER;	}
				}
				//dest is blank??
				if(m_isCheckZero)
				{	if(false == this.isDestBlank() ) {	return e_IF.ERR_DEST_NONBLANK;		}		}

				//source length
				long sourceLen = (new System.IO.FileInfo(m_sourceFN)).Length;
				long destLen = (new System.IO.FileInfo(m_destFN)).Length;
				System.IO.FileStream	sourceFileStream			= null;
				System.IO.BinaryReader	sourceFileStreamReader		= null;
				System.IO.FileStream	destFileStream				= null;
				System.IO.BinaryWriter	destFileStreamWriter		= null;
				//new operation
				sourceFileStream		= new System.IO.FileStream(m_sourceFN, 
					                                                  System.IO.FileMode.Open, 
					                                                  System.IO.FileAccess.Read, 
					                                                  System.IO.FileShare.Read);
				sourceFileStreamReader	= new System.IO.BinaryReader(sourceFileStream);

				try
				{
					destFileStream			= new System.IO.FileStream(m_destFN, 
						                                                  System.IO.FileMode.Open, 
						                                                  System.IO.FileAccess.ReadWrite);
					destFileStreamWriter	= new System.IO.BinaryWriter(destFileStream);
			
					//operation
					destFileStreamWriter.Seek(m_destAdd	, SeekOrigin.Begin);

					// Copies sourceLen bytes one at a time; i only counts destination positions.
					// For example, offset 16 and a 4-byte source overwrite bytes 16 to 19. Writing
					// beyond the destination's end makes the file longer.
					for(int i = m_destAdd; i < m_destAdd + sourceLen ; i++)
					{	destFileStreamWriter.Write( sourceFileStreamReader.ReadByte(   )   );}
				}
				finally
				{	//close
					// Closes both files whether or not the copy succeeded. The null test covers a
					// destination that could not be opened, in which case no writer was created.
					if(null != destFileStream)
					{	destFileStreamWriter.Close();
						destFileStream.Close();		}
					sourceFileStreamReader.Close();
					sourceFileStream.Close();
				}

				return e_IF.OK;
			}	
			catch( Exception e )
			{	System.Console.WriteLine( "{0}", e.Message )	;
				return e_IF.ERR_OTHER;
			}
		}

		/// <summary>
		/// Returns true when every destination byte in the range InsertFile will overwrite is zero,
		/// checking only the part that lies inside the current file. For example, offset 16, a
		/// 4-byte source and an 18-byte destination check bytes 16 and 17 only. An offset past the
		/// end checks nothing and returns true.
		/// </summary>
		private bool isDestBlank()
		{
			long destLen = (new System.IO.FileInfo(m_destFN)).Length;
			long sourceLen = (new System.IO.FileInfo(m_sourceFN)).Length;
			bool isBlank = true;
			byte data = 0;
			System.IO.FileStream	destFileStream				= null;
			System.IO.BinaryReader	destFileStreamReader		= null;
			//new operation
			destFileStream			= new System.IO.FileStream(m_destFN, 
				                                                  System.IO.FileMode.Open, 
				                                                  System.IO.FileAccess.Read, 
				                                                  System.IO.FileShare.Read);
			destFileStreamReader	= new System.IO.BinaryReader(destFileStream);
			try
			{
				// Moves to the offset by reading and discarding the bytes before it.
				destFileStreamReader.ReadBytes(m_destAdd);
				for(long i = m_destAdd; i < destLen && i < m_destAdd + sourceLen ; i++)
				{	data = destFileStreamReader.ReadByte();
					if( data != 0x0)
					{	isBlank = false;
						break;		}
				}
			}
			finally
			{	//close
				destFileStreamReader.Close();
				destFileStream.Close();
			}
			
			return isBlank;
		}
	}//class FileOP over

	class CMain
	{	public static string  PROG_VER     = "1.5";
		public static string  PROG_DATE    = "2006.08.22";
		private static string[] helps = 
		{	"AddBin: Insert binary file into another, and replace at assigned address." ,
			"Copyright (c) 2006 SeldeRo. All rights reserved.",
			"",
			"Usage:",
			"AddBin.exe: Windows interface.",
			"AddBin.exe [/B] [/CZ] SourceFile Address DestFile.:",
			"\tInsert and replace the SourceFile into the HexAddress of the DestFile.",
			"\t Address     must be 0xHex or Decimal.",
			"\t /B          make a bakup file of DestFile.",
			"\t /CZ         check all zero on the replaced segement of the DestFile.",
			"AddBin.exe /? :Show this help.", 
			"AddBin.exe /V :Show version info."};

		public static string  SW_VERSION    = "/V";
		public static string  SW_BACK_UP    = "/B";
		public static string  SW_CHECK_ZERO = "/CZ";

		//main
		[STAThread]
		static void Main(string[] args)
		{	int argc = args.Length;
			switch( argc )
			{	case 0:	//windows interface
				Application.Run(new frmISF());		return;
				
				// One argument: /V, in any letter case, prints version info, and anything else, /?
				// included, prints usage.
				case 1: //show version
				{	if(0 == System.String.Compare(SW_VERSION, args[0], true))
					{	showVersion();	}
					else
					{	showUsage();	}
				}	return;

				default: //insert and replace
				{	bool isSwapByte = false;	bool isCheckZero = false;	bool isBackUp = false;
					string[] paramArg = new string[(int)t_PAR_ARG.PA_COUNT];
					e_IF retVal = e_IF.ERR_OTHER;
					int i, pcnt = 0;
					// Switches are recognised anywhere and in any letter case. Other arguments
					// fill source, address and destination in that order, and a fourth positional
					// value prints usage and quits without writing.
					for(i = 0; i < args.Length; i++)
					{
						if(0 == string.Compare(SW_BACK_UP, args[i], true)) //make back up?
						{	isBackUp = true;	continue;	}
						if(0 == string.Compare(SW_CHECK_ZERO, args[i], true)) //blank area??
						{	isCheckZero = true;	continue;	}
						if(pcnt >= (int)t_PAR_ARG.PA_COUNT) 	{	showUsage();	return;	}
						switch(pcnt)
						{	case (int)t_PAR_ARG.PA_SOURCE_FN:	paramArg[pcnt] = args[i];	break;
							case (int)t_PAR_ARG.PA_DEST_ADD:	paramArg[pcnt] = args[i];	break;
							case (int)t_PAR_ARG.PA_DEST_FN:		paramArg[pcnt] = args[i];	break;
						}
						pcnt++;
					}

					// Slots left unfilled stay null. A null address throws in the constructor and
					// is reported by the catch below.
					try
					{ 	CFileOP cFileOP = new CFileOP(paramArg[(int)t_PAR_ARG.PA_SOURCE_FN], 
						                                paramArg[(int)t_PAR_ARG.PA_DEST_FN], 
						                                paramArg[(int)t_PAR_ARG.PA_DEST_ADD], 
						                                isCheckZero, 
						                                isBackUp);
						retVal = cFileOP.InsertFile();
						//ok??
						if(e_IF.OK != retVal) {  Console.Error.WriteLine( GetErrMsg(retVal));	}
					}	
					catch
					{	Console.Error.WriteLine("Error: Operation Fail!");		}
				}	return;
			}//switch(argc)
		}//main

		
		
		//help
		private static void showVersion()
		{	Console.WriteLine("Version: "+ PROG_VER);
			Console.WriteLine("Release: "+ PROG_DATE);		}
		private static void showUsage()
		{	int i = 0;
			for(i = helps.GetLowerBound(0); i <= helps.GetUpperBound(0); i++)
			{	System.Console.WriteLine(helps[i]);		}			}
	

		//string display
		public static string GetErrMsg(e_IF errNo)
		{	string	errMsg;
			// OK, ERR_OTHER and any other unlisted value all get the generic text.
			switch(errNo)
			{	case e_IF.ERR_DEST_NOTEXIST:
				errMsg = "Error: Dest file not exist!";						break;
				case e_IF.ERR_SORCE_NOTEXIST:
				errMsg = "Error: Source file not exist!";						break;
				case e_IF.ERR_DEST_SIZETOOSMALL:
				errMsg = "Error: Dest size too small!";						break;
				case e_IF.ERR_DEST_NONBLANK:
				errMsg = "Error: Dest data area not blank.";					break;
				default:
				errMsg = "Error!";												break;
			}
			return errMsg;
		}
	}
}
