/*
 * Declares SQLite engine record types and callback signatures inside the partial Sqlite3 class,
 * plus one helper class outside it. The using aliases give C-style names (i64, u8, u32, tb_int64)
 * to .NET integers, so field and parameter types read like the engine's own. The record types are
 * plain field bags with little logic: the Where classes reference one another, and
 * WhereClause.CopyTo builds a separate mask set while sharing term objects. The delegates fix the
 * shapes of virtual-table, file, mutex, memory, page-cache and hook callbacks that other engine
 * code stores and invokes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Community.CsharpSqlite;
using i64 = System.Int64;
using u8 = System.Byte;
using u32 = System.UInt32;
using tb_int64 = System.Int64;

namespace Community.CsharpSqlite {

    public partial class Sqlite3 {

        public partial class Sqlite3Config {
            /// <summary>
            /// Copies each argument into the same-named field with no checks or defaults; bMemstat
            /// and bCoreMutex arrive as ints and become bools, while bFullMutex and bOpenUri
            /// already arrive as bools, so one argument list mixes 0/1 and true/false.
            /// </summary>
            public Sqlite3Config( int bMemstat, int bCoreMutex, bool bFullMutex, bool bOpenUri, int mxStrlen, int szLookaside, int nLookaside,
                sqlite3_mem_methods m, sqlite3_mutex_methods mutex, sqlite3_pcache_methods pcache,
                byte[] pHeap, int nHeap, int mnReq, int mxReq,
                byte[][] pScratch, int szScratch, int nScratch,
                MemPage pPage, int szPage, int nPage, int mxParserStack, bool sharedCacheEnabled,
                int isInit, int inProgress, int isMutexInit, int isMallocInit, int isPCacheInit,
                sqlite3_mutex pInitMutex, int nRefInitMutex, dxLog xLog, object pLogArg, bool bLocaltimeFault ) {
                // Any nonzero int means true: 0 gives false, while 1, -1 or 7 all give true.
                this.bMemstat = bMemstat != 0;
                this.bCoreMutex = bCoreMutex != 0;
                this.bOpenUri = bOpenUri;
                this.bFullMutex = bFullMutex;
                this.mxStrlen = mxStrlen;
                this.szLookaside = szLookaside;
                this.nLookaside = nLookaside;
                this.m = m;
                this.mutex = mutex;
                this.pcache = pcache;
                // pHeap and pScratch are array references, so this config and the caller share the
                // same buffers; nHeap, nScratch and szScratch are stored as given, not taken from
                // the arrays' lengths.
                this.pHeap = pHeap;
                this.nHeap = nHeap;
                this.mnReq = mnReq;
                this.mxReq = mxReq;
                this.pScratch = pScratch;
                this.szScratch = szScratch;
                this.nScratch = nScratch;
                this.pPage = pPage;
                this.szPage = szPage;
                this.nPage = nPage;
                this.mxParserStack = mxParserStack;
                this.sharedCacheEnabled = sharedCacheEnabled;
                this.isInit = isInit;
                this.inProgress = inProgress;
                this.isMutexInit = isMutexInit;
                this.isMallocInit = isMallocInit;
                this.isPCacheInit = isPCacheInit;
                this.pInitMutex = pInitMutex;
                this.nRefInitMutex = nRefInitMutex;
                // xLog and pLogArg are stored as given, null included.
                this.xLog = xLog;
                this.pLogArg = pLogArg;
                this.bLocaltimeFault = bLocaltimeFault;
            }
        }

        /// <summary>
        /// Carries callbacks and context for walking expression and select trees; dxExprCallback
        /// takes the Walker and a ref Expr, so an expression callback can replace the node it was
        /// handed, while dxSelectCallback gets its Select by value and can only change it in place.
        /// </summary>
        public class Walker {
            public dxExprCallback xExprCallback;
            public dxSelectCallback xSelectCallback;
            public Parse pParse;
            /// <summary>
            /// u is a struct field: var x = walker.u copies it, and setting x.i leaves walker.u.i
            /// unchanged, so assign through walker.u.i or walker.u.pNC to change the walker.
            /// </summary>
            public uw u;

            public struct uw {
                public NameContext pNC;
                public int i;
            }
        }

        /// <summary>
        /// Two parallel 10-slot int arrays, allocated per instance and indexed alike; an index
        /// outside 0 to 9 throws IndexOutOfRangeException.
        /// </summary>
        public class sqlite3StatType {
            public int[] nowValue = new int[10];
            public int[] mxValue = new int[10];
        }

        public class sqlite3_stream {
            public sqlite3_stream pNext;
            public Stream pIO;
            public string zName;
        }

        public class VtabCtx {
            public Table pTab;
            public VTable pVTable;
        }

        /// <summary>
        /// pWC refers back to the owning WhereClause; u is allocated with every term, so
        /// u.leftColumn, u.pOrInfo and u.pAndInfo can be reached without checking u for null,
        /// though the two info fields themselves start null.
        /// </summary>
        public class WhereTerm {
            public Expr pExpr;
            public int iParent;
            public int leftCursor;
            public ushort eOperator;
            public u8 wtFlags;
            public u8 nChild;
            public WhereClause pWC;
            public ulong prereqRight;
            public ulong prereqAll;
            public _u u = new _u();

            /// <summary>
            /// Unlike a C union, the three members are separate fields, so setting one leaves the
            /// others as they were.
            /// </summary>
            public class _u {
                public int leftColumn;
                public WhereOrInfo pOrInfo;
                public WhereAndInfo pAndInfo;
            }
        }

        /// <summary>
        /// Holds terms in a and aStatic with counts nTerm and nSlot kept beside them; aStatic gets
        /// 8 slots per instance, but a and pMaskSet have no initializer and start null until
        /// assigned.
        /// </summary>
        public class WhereClause {
            public Parse pParse;
            public WhereMaskSet pMaskSet;
            public ulong vmask;
            public u8 op;
            public int nTerm;
            public int nSlot;
            public WhereTerm[] a;
            public WhereTerm[] aStatic = new WhereTerm[8];

            /// <summary>
            /// Fills an existing clause: pParse and the counts are copied, the mask set goes into a
            /// new WhereMaskSet, and both arrays are cloned. Array.Clone is shallow, so both
            /// clauses hold the same WhereTerm objects: changing a term's field through one clause
            /// shows in the other, while storing a different term in a slot does not. Throws
            /// NullReferenceException if this.pMaskSet or this.a is null, as on a clause fresh from
            /// new.
            /// </summary>
            public void CopyTo( WhereClause wc ) {
                wc.pParse = this.pParse;
                // A new object rather than a shared reference, so later edits to either mask set
                // stay separate.
                wc.pMaskSet = new WhereMaskSet();
                this.pMaskSet.CopyTo( wc.pMaskSet );
                wc.op = this.op;
                wc.nTerm = this.nTerm;
                wc.nSlot = this.nSlot;
                wc.a = (WhereTerm[])this.a.Clone();
                wc.aStatic = (WhereTerm[])this.aStatic.Clone();
            }
        }

        /// <summary>
        /// wc is created with each instance, so it starts as an empty nested clause rather than
        /// null, and indexable starts at 0.
        /// </summary>
        public class WhereOrInfo {
            public ulong indexable;
            public WhereClause wc = new WhereClause();
        }

        public class WhereAndInfo {
            public WhereClause wc = new WhereClause();
        }

        public class WhereMaskSet {
            public int n;
            public int[] ix = new int[64];

            /// <summary>
            /// Cloning an int array gives a fully independent copy: after a.CopyTo(b), setting
            /// b.ix[0] = 5 leaves a.ix[0] unchanged; the target's old ix array is replaced, not
            /// overwritten, so other holders of it see no change.
            /// </summary>
            public void CopyTo( WhereMaskSet wms ) {
                wms.n = this.n;
                wms.ix = (int[])this.ix.Clone();
            }
        }

        public class WhereCost {
            public double rCost;
            public ulong used;
            public WherePlan plan = new WherePlan();

            /// <summary>
            /// Resets in place: plan is cleared through its own Clear rather than replaced, so
            /// anyone holding the same WherePlan sees the reset, then rCost and used return to 0.
            /// </summary>
            public void Clear() {
                plan.Clear();
                rCost = 0;
                used = 0;
            }
        }

        /// <summary>
        /// These small structs are value types: assigning one copies its fields, so editing the
        /// copy leaves the original unchanged, though any class-typed field still points at the
        /// same object in both.
        /// </summary>
        public struct AttachKey {
            public int type;
            public Token key;
        }

        /// <summary>
        /// Matches the Windows FILETIME layout, a 64-bit count split into two 32-bit halves;
        /// combine as ((ulong)dwHighDateTime &lt;&lt; 32) | dwLowDateTime, so high 1 and low 5 give
        /// 4294967301, whereas shifting the uint by 32 without the cast shifts by 0 because C#
        /// masks a 32-bit shift count to its low 5 bits.
        /// </summary>
        public struct FILETIME {
            public u32 dwLowDateTime;
            public u32 dwHighDateTime;
        }

        public struct LikeOp {
            public Token eOperator;
            public bool not;
        }

        public struct LimitVal {
            public Expr pLimit;
            public Expr pOffset;
        }

        public struct TrigEvent {
            public int a;
            public IdList b;
        }

        public struct analysisInfo {
            public sqlite3 db;
            public string zDatabase;
        }

        /// <summary>
        /// Virtual-table method shapes, each returning int; a non-ref class parameter lets a callee
        /// change the object it receives but not replace it, so dmxOpen can only fill in the cursor
        /// it is handed, whereas smdxOpen returns a new cursor through out.
        /// </summary>
        public delegate int dmxBegin( sqlite3_vtab pVTab );
        public delegate int dmxBestIndex( sqlite3_vtab pVTab, ref sqlite3_index_info pIndexInfo );
        public delegate int dmxClose( sqlite3_vtab_cursor pCursor );
        public delegate int dmxColumn( sqlite3_vtab_cursor pCursor, sqlite3_context ctx, int i3 );
        public delegate int dmxCommit( sqlite3_vtab pVTab );
        public delegate int dmxConnect( sqlite3 db, object pAux, int argc, string p4, object argv, sqlite3_vtab ppVTab, char p7 );
        public delegate int dmxCreate( sqlite3 db, object pAux, int argc, string p4, object argv, sqlite3_vtab ppVTab, char p7 );
        public delegate int dmxDestroy( sqlite3_vtab pVTab );
        public delegate int dmxDisconnect( sqlite3_vtab pVTab );
        public delegate int dmxEof( sqlite3_vtab_cursor pCursor );
        public delegate int dmxFilter( sqlite3_vtab_cursor pCursor, int idmxNum, string idmxStr, int argc, Mem argv );
        public delegate int dmxFindFunction( sqlite3_vtab pVtab, int nArg, string zName );
        public delegate int dmxNext( sqlite3_vtab_cursor pCursor );
        public delegate int dmxOpen( sqlite3_vtab pVTab, sqlite3_vtab_cursor ppCursor );
        public delegate int dmxRename( sqlite3_vtab pVtab, string zNew );
        public delegate int dmxRollback( sqlite3_vtab pVTab );
        public delegate int dmxRowid( sqlite3_vtab_cursor pCursor, i64 pRowid );
        public delegate int dmxSync( sqlite3_vtab pVTab );
        public delegate int dmxUpdate( sqlite3_vtab pVTab, int i2, Mem sv3, i64 v4 );

        /// <summary>
        /// Callback shapes for files, locks, hooks, memory, mutexes and more; a ref or out
        /// parameter carries a second result beside the return value, as dxAccess answers through
        /// out pResOut and dxFileSize writes into ref size.
        /// </summary>
        public delegate int dxAccess( sqlite3_vfs vfs, string zName, int flags, out int pResOut );
        public delegate void dxAuth( object pAuthArg, int b, string c, string d, string e, string f );
        public delegate int dxBusy( object pBtShared, int iValue );
        public delegate int dxBusyHandler( object pBusyHandlerArg );
        public delegate int dxCallback( object pCallbackArg, i64 argc, object p2, object p3 );
        public delegate int dxCheckReservedLock( sqlite3_file File_ID, ref int pRes );
        public delegate int dxClose( sqlite3_file File_ID );
        /// <summary>
        /// Returns a byte array, so a codec may hand back a different buffer from the page data D
        /// it was given.
        /// </summary>
        public delegate byte[] dxCodec( codec_ctx pCodec, byte[] D, u32 pageNumber, int X );
        public delegate void dxCodecFree( ref codec_ctx pCodec );
        public delegate void dxCodecSizeChng( codec_ctx pCodec, int pageSize, short nReserve );
        public delegate void dxCollNeeded( object pCollNeededArg, sqlite3 db, int eTextRep, string collationName );
        public delegate string dxColname( Mem pVal );
        public delegate object dxColumn( Vdbe pStmt, int i );
        public delegate int dxColumn_I( Vdbe pStmt, int i );
        public delegate int dxCommitCallback( object pCommitArg );
        public delegate int dxCompare( object pCompareArg, int size1, string Key1, int size2, string Key2 );
        public delegate bool dxCompare4( string Key1, int size1, string Key2, int size2 );
        public delegate int dxCurrentTime( sqlite3_vfs vfs, ref double currenttime );
        public delegate int dxCurrentTimeInt64( sqlite3_vfs pVfs, ref i64 pTime );
        public delegate void dxDel( ref string pDelArg );
        public delegate void dxDelCollSeq( ref object pDelArg );
        public delegate int dxDelete( sqlite3_vfs vfs, string zName, int syncDir );
        public delegate void dxDestroy( ref PgHdr pDestroyArg );
        public delegate void dxDestructor( PgHdr dbPage );
        public delegate int dxDeviceCharacteristics( sqlite3_file File_ID );
        public delegate int dxDlClose( sqlite3_vfs vfs, IntPtr data );
        public delegate int dxDlError( sqlite3_vfs vfs, int nByte, string zErrMsg );
        public delegate IntPtr dxDlOpen( sqlite3_vfs vfs, string zFilename );
        public delegate IntPtr dxDlSym( sqlite3_vfs vfs, IntPtr data, string zSymbol );
        public delegate int dxExprCallback( Walker W, ref Expr E );
        public delegate int dxExprTreeFunction( ref int pArg, Expr pExpr );
        public delegate int dxExprTreeFunction_NC( NameContext pArg, ref Expr pExpr );
        public delegate int dxExprTreeFunction_OBJ( object pArg, Expr pExpr );
        public delegate void dxFDestroy( object pArg );
        public delegate int dxFileControl( sqlite3_file File_ID, int op, ref i64 pArgs );
        public delegate int dxFileSize( sqlite3_file File_ID, ref i64 size );
        public delegate void dxFinal( sqlite3_context ctx );
        public delegate void dxFree( ref byte[] pOld );
        public delegate void dxFreeAux( object pAuxArg );
        public delegate void dxFreeInt( ref int[] pOld );
        public delegate void dxFreeMem( ref Mem pOld );
        public delegate void dxFreeSchema( Schema schema );
        public delegate int dxFullPathname( sqlite3_vfs vfs, string zName, int nOut, StringBuilder zOut );
        public delegate void dxFunc( sqlite3_context ctx, int intValue, Mem[] value );
        public delegate int dxFuncBtree( Btree p );
        public delegate int dxGetLastError( sqlite3_vfs pVfs, int nBuf, ref string zBuf );
        public delegate int dxGetSystemCall( sqlite3_vfs pVfs, string zName, i64 sqlite3_syscall_ptr );
        public delegate int dxInit( sqlite3 db, ref string zMessage, sqlite3_api_routines sar );
        public delegate void dxIter( PgHdr p );
        public delegate int dxLock( sqlite3_file File_ID, int locktype );
        public delegate void dxLog( object pLogArg, int i, string msg );
        public delegate void dxLogcallback( object pCallbackArg, int argc, string p2 );
        public delegate byte[] dxMalloc( int nSize );
        public delegate int[] dxMallocInt( int nSize );
        public delegate Mem dxMallocMem( Mem pMem );
        public delegate int dxMemInit( object o );
        public delegate void dxMemShutdown( object o );
        public delegate sqlite3_mutex dxMutexAlloc( int iNumber );
        public delegate int dxMutexEnd();
        public delegate void dxMutexEnter( sqlite3_mutex sm );
        public delegate void dxMutexFree( sqlite3_mutex sm );
        public delegate bool dxMutexHeld( sqlite3_mutex sm );
        public delegate int dxMutexInit();
        public delegate void dxMutexLeave( sqlite3_mutex sm );
        public delegate bool dxMutexNotheld( sqlite3_mutex sm );
        public delegate int dxMutexTry( sqlite3_mutex sm );
        public delegate int dxNextSystemCall( sqlite3_vfs pVfs, string zName, i64 sqlite3_syscall_ptr );
        public delegate int dxOpen( sqlite3_vfs vfs, string zName, sqlite3_file db, int flags, out int pOutFlags );
        /// <summary>
        /// Page-cache callbacks act on the PCache1 passed in, except Create, which builds one from
        /// a page size and a purgeable flag, and Init and Shutdown, which take an object named
        /// NotUsed; Destroy takes the cache by ref.
        /// </summary>
        public delegate void dxPC_Cachesize( PCache1 pCache, int nCachesize );
        public delegate PCache1 dxPC_Create( int szPage, bool bPurgeable );
        public delegate void dxPC_Destroy( ref PCache1 pCache );
        public delegate PgHdr dxPC_Fetch( PCache1 pCache, u32 key, int createFlag );
        public delegate int dxPC_Init( object NotUsed );
        public delegate int dxPC_Pagecount( PCache1 pCache );
        public delegate void dxPC_Rekey( PCache1 pCache, PgHdr p2, u32 oldKey, u32 newKey );
        public delegate void dxPC_Shutdown( object NotUsed );
        public delegate void dxPC_Truncate( PCache1 pCache, u32 iLimit );
        public delegate void dxPC_Unpin( PCache1 pCache, PgHdr p2, bool discard );
        public delegate void dxProfile( object pProfileArg, string msg, i64 time );
        public delegate int dxProgress( object pProgressArg );
        public delegate int dxRandomness( sqlite3_vfs vfs, int nByte, byte[] buffer );
        /// <summary>
        /// The i64 offset lets reads and writes reach past 2 GB: an offset of 3000000000 exceeds
        /// int.MaxValue (2147483647) but fits in a long.
        /// </summary>
        public delegate int dxRead( sqlite3_file File_ID, byte[] buffer, int amount, i64 offset );
        /// <summary>
        /// .NET arrays cannot grow in place, so a larger nSize needs a new array, and callers keep
        /// the returned reference rather than pOld.
        /// </summary>
        public delegate byte[] dxRealloc( byte[] pOld, int nSize );
        public delegate void dxReiniter( PgHdr dbPage );
        public delegate void dxRollbackCallback( object pRollbackArg );
        public delegate int dxRoundup( int nSize );
        public delegate int dxSectorSize( sqlite3_file File_ID );
        public delegate int dxSelectCallback( Walker W, Select S );
        public delegate int dxSetSystemCall( sqlite3_vfs pVfs, string zName, i64 sqlite3_syscall_ptr );
        public delegate void dxShmBarrier( sqlite3_file File_ID );
        public delegate int dxShmLock( sqlite3_file File_ID, int offset, int n, int flags );
        public delegate int dxShmMap( sqlite3_file File_ID, int iPg, int pgsz, int pInt, out object pvolatile );
        public delegate int dxShmUnmap( sqlite3_file File_ID, int deleteFlag );
        public delegate int dxSize( byte[] pArray );
        /// <summary>
        /// An int count of microseconds caps one call at int.MaxValue, about 2147 seconds or 36
        /// minutes.
        /// </summary>
        public delegate int dxSleep( sqlite3_vfs vfs, int microseconds );
        public delegate void dxStep( sqlite3_context ctx, int intValue, Mem[] value );
        public delegate int dxStress( object obj, PgHdr pPhHdr );
        public delegate int dxSync( sqlite3_file File_ID, int flags );
        public delegate void dxTrace( object pTraceArg, string msg );
        public delegate int dxTruncate( sqlite3_file File_ID, i64 size );
        public delegate int dxUnlock( sqlite3_file File_ID, int locktype );
        public delegate void dxUpdateCallback( object pUpdateArg, int b, string c, string d, i64 e );
        public delegate int dxWalCallback( object pWalArg, sqlite3 db, string zDb, int nEntry );
        public delegate int dxWrite( sqlite3_file File_ID, byte[] buffer, int amount, i64 offset );
        public delegate void dxalarmCallback( object pNotUsed, i64 iNotUsed, int size );

        /// <summary>
        /// These forms return extra results through out and ref: smdxCreateConnect hands back both
        /// the new table and an error string, and smdxRowid sets pRowid, whereas dmxRowid takes its
        /// i64 by value and cannot pass a row id back to its caller.
        /// </summary>
        public delegate int smdxBestIndex( sqlite3_vtab pVTab, ref sqlite3_index_info pIndex );
        public delegate int smdxClose( ref sqlite3_vtab_cursor pCursor );
        public delegate int smdxColumn( sqlite3_vtab_cursor pCursor, sqlite3_context p2, int p3 );
        public delegate int smdxCreateConnect( sqlite3 db, object pAux, int argc, string[] constargv, out sqlite3_vtab ppVTab, out string pError );
        public delegate int smdxDestroy( ref object pVTab );
        public delegate int smdxDisconnect( ref object pVTab );
        public delegate int smdxEof( sqlite3_vtab_cursor pCursor );
        public delegate int smdxFilter( sqlite3_vtab_cursor pCursor, int idxNum, string idxStr, int argc, Mem[] argv );
        public delegate int smdxFindFunction( sqlite3_vtab pVtab, int nArg, string zName, ref dxFunc pxFunc, ref object ppArg );
        public delegate int smdxFunction( sqlite3_vtab pVTab );
        public delegate int smdxFunctionArg( sqlite3_vtab pVTab, int nArg );
        public delegate int smdxNext( sqlite3_vtab_cursor pCursor );
        public delegate int smdxOpen( sqlite3_vtab pVTab, out sqlite3_vtab_cursor ppCursor );
        public delegate int smdxRename( sqlite3_vtab pVtab, string zNew );
        public delegate int smdxRowid( sqlite3_vtab_cursor pCursor, out i64 pRowid );
        public delegate int smdxUpdate( sqlite3_vtab pVTab, int p1, Mem[] p2, out i64 p3 );

        public delegate void void_function();
    };

    internal static class HelperMethods {
        /// <summary>
        /// Returns false on every call, so any caller's check on it always takes the false branch.
        /// </summary>
        public static bool IsRunningMediumTrust() {
            return false;
        }
    }

}
