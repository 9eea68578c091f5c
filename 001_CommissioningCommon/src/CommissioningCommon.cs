/*
 * Builds per-device capability flags from a driver, keeps a short recent-files list, and converts
 * between an in-memory variable list and a binary DEV image file. `Services` asks the driver, once
 * per flag, whether a numbered service is available on the chosen protocol. `DevManager` picks the
 * memory size and base address for a hardware type, from loaded memory-segment data when available
 * and otherwise from built-in tables. `ToDEVFile` packs each variable whose address falls in that
 * window into a zeroed buffer and writes it after an 18-byte `DEVHeader`. `FromDEVFile` skips that
 * header and unpacks the same layout back into the variables.
 */
#region Using directives

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.Windows.Forms;

#endregion

namespace CommissioningCommon {
	#region Enums & structs

	/// <summary>
	/// Capability snapshot: each public flag is fixed at construction by querying one numeric
	/// service code, grouped by hundreds (0–4, 100–104, 200–201, 300, 400, 500–502, 601–627).
	/// </summary>
	public struct Services {
		public enum Protocol { OffLine = 0, Serial = 1, Irda = 2, Bluetooth = 3, E2Prom = 4 };

		public bool Connected { get { return connected; } set { connected = value; } }

		public bool CommissioningDriversServiceLoopback;
		public bool CommissioningDriversInterface;
		public bool CommissioningDriversConfiguration;
		public bool CommissioningSystemInformation;
		public bool CommissioningTimeDemandingInterrupt;

		public bool CommissioningVariableInterfaceGet;
		public bool CommissioningVariableInterfaceSet;
		public bool CommissioningVariableSampling;
		public bool CommissioningStateAllarmGet;
		public bool CommissioningStateAllarmSet;

		public bool CommissioningVariableVirtualization;
		public bool CommissioningVirtualizationLoadFile;

		public bool LanDeviceDupported;

		public bool CommissioningApplicationControlDebugStepByStep;

		public bool CommissioningUpgradeFWUpload;
		public bool CommissioningUpgradeFWDownload;
		public bool CommissioningUpgradeFWParametricsRain;

		public bool PcoSigned;
		public bool PcoUploadBootFlashNOR;
		public bool PcoUploadBiosFlashNOR;
		public bool PcoUploadAppFlashNOR;
		public bool PcoUploadAppZippedFlashNOR;
		public bool PcoUploadParametrics;
		public bool PcoUploadLogsFlashNOR;
		public bool PcoWriteDataFlashNAND;
		public bool PcoDownloadBootFlashNOR;
		public bool PcoDownloadBiosFlashNOR;
		public bool PcoDownloadAppFlashNOR;
		public bool PcoDownloadParametrics;
		public bool PcoDownloadMemP;
		public bool PcoDownloadLogsFlashNOR;
		public bool PcoReadDataFlashNAND;
		public bool PcoDownloadContentFlashNOR;

		bool connected;

		public Services( bool connected, Services.Protocol protocol, IDriver.IDriver driver, string info ) : this( connected, protocol, driver ) { }
		/// <summary>
		/// When `connected` is true, `driver` must be non-null because its `Is_Function_Available`
		/// is bound directly; when false every flag becomes false through `IsAvailableDummy` and
		/// `driver` is never touched.
		/// </summary>
		public Services( bool connected, Services.Protocol protocol, IDriver.IDriver driver )
		{
			this.connected = connected;
			// The protocol enum is narrowed to its numeric value, e.g. `Bluetooth` becomes 3,
			// which is passed with every service code.
			ushort p = (ushort)protocol;

			IsAvailableDelegate IsAvailable;

			if( connected )
				IsAvailable = driver.Is_Function_Available;
			else
				IsAvailable = new IsAvailableDelegate( IsAvailableDummy );

			CommissioningDriversServiceLoopback = IsAvailable( 0, p );
			CommissioningDriversInterface = IsAvailable( 1, p );
			CommissioningDriversConfiguration = IsAvailable( 2, p );
			CommissioningSystemInformation = IsAvailable( 3, p );
			CommissioningTimeDemandingInterrupt = IsAvailable( 4, p );

			CommissioningVariableInterfaceGet = IsAvailable( 100, p );
			CommissioningVariableInterfaceSet = IsAvailable( 101, p );
			CommissioningVariableSampling = IsAvailable( 102, p );
			CommissioningStateAllarmGet = IsAvailable( 103, p );
			CommissioningStateAllarmSet = IsAvailable( 104, p );

			CommissioningVariableVirtualization = IsAvailable(200, p);
			CommissioningVirtualizationLoadFile = IsAvailable(201, p);

			LanDeviceDupported = IsAvailable(300, p);

			CommissioningApplicationControlDebugStepByStep = IsAvailable(400, p);

			CommissioningUpgradeFWUpload = IsAvailable(500, p);
			CommissioningUpgradeFWDownload = IsAvailable(501, p);
			CommissioningUpgradeFWParametricsRain = IsAvailable(502, p);

			PcoSigned = IsAvailable(601, p);

			PcoUploadBootFlashNOR = IsAvailable(610, p);
            PcoUploadBiosFlashNOR = IsAvailable(611, p);
			PcoUploadAppFlashNOR = IsAvailable(612, p);
			PcoUploadAppZippedFlashNOR = IsAvailable(613, p);
			PcoUploadParametrics = IsAvailable(614, p);
			PcoUploadLogsFlashNOR = IsAvailable(615, p);
			PcoWriteDataFlashNAND = IsAvailable(616, p);

			PcoDownloadBootFlashNOR = IsAvailable(620, p);
			PcoDownloadBiosFlashNOR = IsAvailable(621, p);
			PcoDownloadAppFlashNOR = IsAvailable(622, p);
			PcoDownloadParametrics = IsAvailable(623, p);
			PcoDownloadMemP = IsAvailable(624, p);
			PcoDownloadLogsFlashNOR = IsAvailable(625, p);
			PcoReadDataFlashNAND = IsAvailable(626, p);
			PcoDownloadContentFlashNOR = IsAvailable(627, p);
		}

		static bool IsAvailableDummy( ushort service, ushort protocol ) { return false; }
		delegate bool IsAvailableDelegate(ushort service, ushort protocol);
	}

	#endregion

	#region RecentFiles

	[Serializable]
	public class RecentFiles {
		[NonSerialized]
		const int MAX = 10;
		Queue queue;

		public RecentFiles() {
			queue = new Queue();
		}

		public void Add( string file ) {
			// Paths are lower-cased before the duplicate check, so "C:\A.txt" and "c:\a.txt" count
			// as one entry.
			file = file.ToLowerInvariant();
			// A path already present keeps its original position; it is not moved to the newest
			// end.
			if( queue.Contains( file ) == false )
				queue.Enqueue( file );

			// Only one item is dropped per call, which is enough because each call adds at most
			// one.
			if( queue.Count > MAX )
				queue.Dequeue();
		}

		/// <summary>
		/// Drains into a temporary queue and refills, so surviving entries keep their original
		/// order.
		/// </summary>
		public void PurgeNotExistingFiles() {
			Queue tmp = new Queue();

			while( queue.Count > 0 ) {
				string s = (string)queue.Dequeue();
				if( File.Exists( s ) )
					tmp.Enqueue( s );
			}

			while( tmp.Count > 0 ) {
				string s = (string)tmp.Dequeue();
				queue.Enqueue( s );
			}
		}

		/// <summary>
		/// Purges first, so the returned array (oldest first) holds only files that exist at call
		/// time.
		/// </summary>
		public object[] GetList() {
			PurgeNotExistingFiles();
			return queue.ToArray();
		}
	}

	#endregion
	#region KSA

	public class Ksa {
		#region Properties

		bool connected;
		public bool Connected { get { return connected; } set { connected = value; } }

		#endregion

		#region Constructors & Destructor

		public Ksa() {
		}

		#endregion

		#region Fucnzioni Pubbliche
		
		/// <summary>
		/// Sets `Connected` and reports success whatever `site` is.
		/// </summary>
		public bool Connect(string site) {
			connected = true;
			return true;
		}//Connect

		public bool Connect() { return Connect("http://ksa.example" ); }

		public bool Disconnect() {
			connected = false;
			return true;
		}//Disconnect

		public XmlDocument GetXml(string path) {
			return null;
		}//GetXml
		
		public bool GetFile(string path, string destFilename) {
			return true;
		}//GetFile

		#endregion
	}

	#endregion
	#region DevManager

	/// <summary>
	/// Translates variable lists to and from DEV image files for a given hardware type string.
	/// </summary>
	public class DevManager {
		#region Costanti

		const int BYTE = 8;
		const int WORD = 16;
		const int DWORD = 32;

		#endregion
		#region Membri

		PcoSystem.Memory.IMemorySegment memorySegment = null;
		bool memorySegmentLoaded = false;

		#endregion

		/// <summary>
		/// Tries the current directory first and falls back to the "Hardware" folder under the
		/// application startup path; if both loads fail, the size and address tables below are used
		/// instead.
		/// </summary>
		public DevManager() {
			memorySegment = PcoSystem.PcoSystem.CreateMemorySegments();
			if( memorySegment.Load( Environment.CurrentDirectory ) )
				memorySegmentLoaded = true;
			else if( memorySegment.Load( Path.Combine( ObjectStore.pluginbase.ManifestFile.ApplicationStartup, "Hardware" ) ) )
				memorySegmentLoaded = true;
		}

		#region Funzioni Private

		/// <summary>
		/// With loaded segment data the type is upper-cased and queried with "T"; otherwise the
		/// lower-cased type picks 4000 or 13696, and any unlisted type gets 4000.
		/// </summary>
		int GetMemorySize(string HWType) {
			Util.LogIt(Util.LogLevel.RoutineDetails, "DevManager.GetMemorySize HWType:{0}", HWType );
			if( memorySegmentLoaded )
				return memorySegment.GetSize( HWType.ToUpperInvariant(), "T" );

			switch(HWType.ToLowerInvariant()) {
				case "pco1":
				case "pco2":
				case "pcoc":
				case "pco1xs":
				case "pco_oem":
				case "pco1e":
				case "pco1xse":
				case "pco_oeme":
					return 4000;
				case "supernode":
				case "pco3":
				case "upc":
				case "cpp":
				case "pco5":
				case "pco_compact":
				case "multicontr":
                case "pco5_plus":
                case "pco_oem_plus":
					return 13696;
			}
			return 4000;
		}//GetMemorySize

		/// <summary>
		/// Unlisted hardware types fall through to the same signature as the second group.
		/// </summary>
		byte[] GetDevSignature(string HWType) {
			Util.LogIt(Util.LogLevel.RoutineDetails, "DevManager.GetDevSignature HWType:{0}", HWType );
			switch(HWType.ToLowerInvariant()) {
				case "pco1":
				case "pco1e":
				case "pco2":
				case "pcoc":
				case "pco1xs":
				case "pco_oem":
				case "pco1xse":
				case "pco_oeme": return new byte[]{0x44,0x45,0x32}; //DE2
				case "supernode":
				case "pco3":
				case "pco_compact":
				case "pco5":
				case "upc":
				case "cpp":
				case "multicontr":
                case "pco5_plus":
                case "pco_oem_plus":return new byte[]{0x44,0x45,0x34}; //DE4
			}
			return new byte[]{0x44,0x45,0x34}; //DE4
		}

		/// <summary>
		/// Without segment data, unlisted types get the same base address as the first-generation
		/// group.
		/// </summary>
		int GetBaseMemory(string HWType) {
			Util.LogIt(Util.LogLevel.RoutineDetails, "DevManager.GetBaseMemory HWType:{0}", HWType );
			if( memorySegmentLoaded )
				return memorySegment.GetBaseAddress( HWType.ToUpperInvariant(), "T" );

			switch(HWType.ToLowerInvariant()) {
				case "supernode":
				case "pco3":
				case "pco_compact":
				case "pco5":
				case "upc":
				case "cpp":
				case "multicontr":
                case "pco5_plus":
                case "pco_oem_plus":
					return 0x248000;
				case "pco1":
				case "pco1e":
				case "pco2":
				case "pcoc":
				case "pco1xs":
				case "pco_oem":
				case "pco1xse":
				case "pco_oeme":
					return 0x24C242;
			}
			return 0x24C242;
		}//GetBaseMemory

		#endregion
		#region Funzioni di utilita'

		/// <summary>
		/// `powers` holds 128, 64, … 1, so bit positions count from the most significant bit; e.g.
		/// bit=2, len=3 sums 32+16+8 = 0x38. `bit + len` must not exceed 8 or the index goes out of
		/// range.
		/// </summary>
		byte BuildMaskByte(int bit, int len) {
			byte[] powers = new byte[BYTE];

			int i = 7;
			for(int j = 0; j < BYTE; j++) {
				powers[j] = (byte)Math.Pow(2,i--);
			}
			byte val = 0;
			for(int j = 0; j < len; j++) {
				val += powers[j + bit];
			}
			return val;
		}//BuildMaskByte

		/// <summary>
		/// Same scheme over 16 bits: bit=4, len=4 sums 2048+1024+512+256 = 0x0F00; `bit + len` must
		/// stay within 16.
		/// </summary>
		ushort BuildMaskWord(int bit, int len) {
			ushort[] powers = new ushort[WORD];

			int i = WORD - 1;
			for(int j = 0; j < WORD; j++) {
				powers[j] = (ushort)Math.Pow(2,i--);
			}
			ushort val = 0;
			for(int j = 0; j < len; j++) {
				val += powers[j + bit];
			}
			return val;
		}//BuildMaskWord

		/// <summary>
		/// Swaps the two bytes, e.g. 0x1234 becomes 0x3412.
		/// </summary>
		ushort InvertEndian(ushort val) {
			ushort bi1;
			ushort bi2;
			bi1 = (ushort)((val >> 8) & 0xFF);
			bi2 = (ushort)((val << 8) );
			val = (ushort)(bi1 | bi2);
			return val;
		}

		/// <summary>
		/// Reverses all four bytes, e.g. 0x11223344 becomes 0x44332211.
		/// </summary>
		uint InvertEndian(uint val) {
			uint bi1;
			uint bi2;
			uint bi3;
			uint bi4;
		
			bi1 = (val >> 24) & 0xFF;
			bi2 = (val >>  8) & 0xFF00;
			bi3 = (val <<  8) & 0xFF0000;
			bi4 = (val << 24) & 0xFF000000;
		
			val = (bi1 | bi2 | bi3 | bi4);
			return val;
		}//InvertEndian

		#endregion

		/// <summary>
		/// Returns false on any exception, including an index past the buffer for a multi-byte
		/// variable whose start lies just below `endAddr`.
		/// </summary>
		public bool ToDEVFile(string HWType, Dictionary<string,VariableData> varlist, string filename, bool BigEndian) {
			Util.LogIt(Util.LogLevel.RoutineDetails, "DevManager.ToDEVFile HWType:{0} VarList.Count:{1} filename:{2} BigEndian:{3}", HWType, varlist.Count, filename, BigEndian );

			try {
				//Alloco il buffer per scrivere le variabili importate dalla pagina
				byte[] mem;
				int bufferLen = GetMemorySize(HWType);
				mem = new byte[bufferLen];
				for(int i = 0; i < mem.Length; i++) {
					mem[i] = 0;
				}

				//Preparo il file di scrittura
				FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
				BinaryWriter bw = new BinaryWriter(fs);
				int baseAddr = GetBaseMemory(HWType);
				int endAddr = baseAddr + GetMemorySize(HWType);

				foreach(VariableData var in varlist.Values) {
					// Variables outside the window [base, base + size) are skipped silently, as
					// are dimensions other than 8, 16 or 32.
					if(var.Address >= baseAddr && var.Address < endAddr ) {
						int dim = var.Dimension;
                        int len = var.Length;
                        int bitpos = var.BitPosition;
						// The value is truncated to 16 bits here; only the 32-bit case below reads
						// the full bits again.
						short val = (short)var.WriteValueG.GetInt32( var );
						int pos = (int)(var.Address - baseAddr);

						ushort val16 = 0;
						uint  val32 = 0;

						switch(dim) {
							case BYTE:
                                // For a bit field, the value is shifted so its lowest bit lands at
                                // the end of the field, the field's old bits are cleared, then
                                // added in; e.g. bitpos=2, len=3, val=5 gives 5<<3 = 0x28 under
                                // mask 0x38.
                                if( len != dim ) {
                                    byte mask = BuildMaskByte( bitpos, len );
                                    byte bval = (byte)(val << ( ( 8 - bitpos ) - len ) );
                                    byte tval = (byte)(mem[pos] & ~mask );
                                    mem[pos] = (byte)(tval + bval);
                                } else {
								mem[pos] = (byte)val;
							}
								break;
							case WORD:
                                // The stored word is read most-significant byte first and swapped
                                // when little-endian, so the mask applies to the logical value;
                                // the result is swapped back before being stored again.
                                if( len != dim ) {
                                    ushort mask = BuildMaskWord( bitpos, len );
                                    val16 = (ushort)(val << ( ( 16 - bitpos ) - len ) );
                                    ushort tval = (ushort)( ( mem[pos] << 8 ) + mem[pos + 1] );
                                    if( !BigEndian )
                                        tval = InvertEndian( tval );
                                    ushort tval2 = (ushort)( tval & ~mask );
                                    tval = (ushort)(tval2 | val16);
									if( BigEndian )
										val16 = tval;
									else
										val16 = InvertEndian( tval );
									mem[pos] = (byte)( val16 >> 8 );
									mem[pos+1] = (byte)val16;
                                } else {
									if( BigEndian )
										val16 = (ushort)val;
									else
										val16 = InvertEndian( (ushort)val );
									mem[pos] = (byte)( val16 >> 8 );
									mem[pos+1] = (byte)val16;
								}
								break;
							case DWORD:
								// Both branches take the raw 32-bit pattern from `GetBits`, so
								// floats and integers are laid out identically.
								if(var.Type == VariableData.VarType.Float) {
									if( BigEndian )
										val32 = var.WriteValueG.GetBits();
									else 
										val32 = InvertEndian( var.WriteValueG.GetBits() );
								} else {
									if( BigEndian )
										val32 = var.WriteValueG.GetBits();
									else 
										val32 = InvertEndian( var.WriteValueG.GetBits() );
								}
								mem[pos] = (byte)(val32 >> 24);
								mem[pos+1] = (byte)(val32 >> 16);
								mem[pos+2] = (byte)(val32 >> 8);
								mem[pos+3] = (byte)val32;
								break;
						}
					}
				}
				// The header is written before the buffer, and its length field covers header plus
				// buffer.
				DEVHeader dh = new DEVHeader( bufferLen, GetDevSignature( HWType ), BigEndian );
				dh.Write(bw);
				bw.Write(mem,0,mem.Length);
				bw.Close();
			} catch(Exception) { return false; }
			return true;
		}//ToDEVFile

		/// <summary>
		/// File open or read errors are not caught and propagate to the caller; a false return can
		/// leave earlier variables already updated.
		/// </summary>
		public bool FromDEVFile(string HWType, Dictionary<string,VariableData> varlist, string filename, bool BigEndian) {
			Util.LogIt(Util.LogLevel.RoutineDetails, "DevManager.FromDEVFile HWType:{0} VarList.Count:{1} filename:{2} BigEndian:{3}", HWType, varlist.Count, filename, BigEndian );
			//Apro il file richiesto e leggo il suo contenuto
			FileStream fBin = new FileStream(filename, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fBin);

			// Skips exactly `DEVHeader.Size` bytes; the header contents are not checked.
			br.ReadBytes(18);

			// `ReadBytes` returns fewer bytes when the file is shorter, so the bounds check below
			// guards against a truncated file.
			byte[] mem = br.ReadBytes(0x186A0);
			br.Close();

			int baseAddr = GetBaseMemory(HWType);
			int endAddr = baseAddr + GetMemorySize(HWType);

			foreach(VariableData var in varlist.Values) {
				if(var.Address >= baseAddr && var.Address < endAddr ) {
					long pos = var.Address - baseAddr;
					if( pos < 0 ) return false;

					int dim = var.Dimension;
                    int len = var.Length;
                    int bitpos = var.BitPosition;
                    bool signed = var.Signed;

                    int val = 0;
                    byte mask = 0;
					ushort wtmp = 0;
					byte valB = 0;
					ushort val2 = 0;
					uint val3 = 0;

					// Byte count of the variable, e.g. 16 >> 3 = 2.
					int lenStr = (dim>>3);
					if( pos + lenStr > mem.Length ) return false;

                    switch(dim) {

                        case BYTE:
                            if( len != dim ) {
                                mask = BuildMaskByte( bitpos, len ); //11111000
                                valB = (byte)(mask & mem[pos]); //10100000
                                // Moves the field down to bit 0; e.g. bitpos=2, len=3 on 0xA8
                                // gives 0xA8 & 0x38 = 0x28, shifted right by 3 to 5.
                                valB >>= ( 8 - ( bitpos + len ) );
                                val = valB;
                            } else {
                                val = mem[pos];
                            }
                            // Only values that differ are written and marked Modified, so
                            // unchanged variables keep their status.
                            if(var.WriteValue != val) {
                                var.WriteValue = val;
                                var.WriteStatus = VariableData.WriteStatusOption.Modified;
                            }
                            break;

                        case WORD:
                            if( len != dim ) {
                                wtmp = BuildMaskWord( bitpos, len ); //1111 1000 0000 0000
                                val2 = (ushort)((mem[pos] << 8) + mem[pos + 1]); //1010 0011 1100 0010
                                if( !BigEndian )
                                    val2 = InvertEndian( val2 );
                                val2 = (ushort)(wtmp & val2); //1010 0000 0000 0000
                                val2 >>= ( 16 - ( bitpos + len ) ); //00 0000 0000 1010
                                // After the shift at most `len` bits remain, so a field shorter
                                // than 16 bits is never negative here.
                                val = (short)val2;
                            } else {
                                val2 = (ushort)((mem[pos] << 8) + mem[pos + 1]);
                                if( !BigEndian )
                                    val2 = InvertEndian( val2 );
                                // Full words honour `Signed`: 0xFFFF becomes -1 when signed and
                                // 65535 otherwise.
                                if( signed )
                                    val = (short)val2;
                                else
                                    val = val2;
                            }
                            if(var.WriteValue != val) {
                                var.WriteValue = val;
                                var.WriteStatus = VariableData.WriteStatusOption.Modified;
                            }
                            break;
						case DWORD:
							val3 = (uint)((mem[pos] << 24) + (mem[pos+1] << 16) + (mem[pos+2] << 8) +  mem[pos+3]);
							if( !BigEndian ) {
								val3 = InvertEndian(val3);
							}
							// The comparison is on raw bits, so float values are matched exactly
							// rather than numerically.
							uint currentVal = var.WriteValueG.GetBits();
							if(val3 != currentVal ) {
                                var.WriteValueG.InjectBits( val3 );
                                var.WriteStatus = VariableData.WriteStatusOption.Modified;
							}
							break;
					}
				}
			}
			return true;
		}//FromDEVFile

		/// <summary>
		/// On-disk layout: key (1 byte), IUP length (4), DEV length (4), signature (3),
		/// end-of-header marker (4), end key (2), totalling `Size` when the signature is 3 bytes.
		/// </summary>
		class DEVHeader {
			#region Constants

			public const int Size = 18;

			#endregion
			#region Variables

			public byte Key;
			public int IUPFileLength;
			public uint DEVFileLength;
			public byte[] DEVSignature;
			public byte[] EndOfHeaderKey;
			public byte[] EndKey;
			bool bBigEndian = true;

			#endregion

			public DEVHeader(int memSize,byte[] DEVSignature,bool bBigEndian) {
				Key = 0x0C;
				IUPFileLength = 0;
				// For a 4000-byte buffer this is 4018.
				DEVFileLength = (uint)(Size + memSize);
				this.DEVSignature = DEVSignature;
				EndOfHeaderKey = new byte[]{0xFF,0xFF,0xFF,0xFF};
				EndKey = new byte[2];
				this.bBigEndian = bBigEndian;
			}

			public bool Write(BinaryWriter bw) {
				uint val = DEVFileLength;
				try {
					bw.Write(Key);
					bw.Write(IUPFileLength);
					// `BinaryWriter` writes integers little-endian, so in big-endian mode the
					// length is byte-swapped first; 4018 (0x00000FB2) is then written as 00 00 0F
					// B2 instead of B2 0F 00 00. `IUPFileLength` is not swapped in either mode.
					if( bBigEndian ) {
						val =  (DEVFileLength & 0x000000FF) << 24; 
						val |= (DEVFileLength & 0x0000FF00) << 8;
						val |= (DEVFileLength & 0x00FF0000) >> 8;
						val |= (DEVFileLength & 0xFF000000) >> 24;
					}
					bw.Write(val);
					bw.Write(DEVSignature);
					bw.Write(EndOfHeaderKey);
					bw.Write(EndKey);
					return true;
				} catch { return false; }
			}//Write
		}
	}

	#endregion
}
