/*
 * Keeps one open ODBC connection per thread in a static hashtable keyed by the thread's hash code,
 * so that code on one thread shares a connection and its transaction. Init stores the connection
 * string and starts a timer. Every 10 minutes, OnTimer disposes connections idle for more than 20
 * minutes that hold no transaction. Ctx hands out the current thread's context and opens a new one
 * when needed, and Shutdown disposes all of them.
 */
using System;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using System.Data;
using System.Collections;

namespace Solnerel
{
  public class SqlBag
  {
    const int CheckTimeout = 10;
    static string s_ConnString = String.Empty;	//static - this is our "inprocess" db session store

    //static objects, inited from Application global to emulate a global web app store
    static System.Timers.Timer s_Timer = null;
    static Hashtable s_Pool = new Hashtable();

    public static void Init( string strConn )
	{
      // Init is meant to run once; a second call trips this assert in debug builds.
      Debug.Assert( null == s_Timer );

		lock(s_Pool)
      {
		// 1000 ms times 60 times CheckTimeout gives 600000 ms, which is 10 minutes.
		s_Timer = new System.Timers.Timer(1000 * 60 * CheckTimeout);

        s_ConnString = strConn;

        s_Timer.AutoReset = true;
        s_Timer.Enabled = true;

        s_Timer.Elapsed += new ElapsedEventHandler(OnTimer);
		}
	}

    public static void Shutdown()
    {
      try
      {
        lock(s_Pool)
        {
          s_Timer.Stop();

          s_Timer.Close();
          s_Timer.Dispose();

          IDictionaryEnumerator e = s_Pool.GetEnumerator();

          while( e.MoveNext() )
          {
            ConnCtx ci = (ConnCtx)e.Value;

            ci.Dispose();
          }
          s_Pool.Clear();
        }
      }
      catch
      {
      }
    }

    private const int IdleTimeout = 20;
    private static void OnTimer( Object sender, ElapsedEventArgs e )
    {
	  DateTime dtLimit = TimeLimit;
	  ArrayList Resets = new ArrayList();
	  lock(s_Pool)
	  {
      IDictionaryEnumerator de = s_Pool.GetEnumerator();

      // The enumerator moves on before the current entry may be disposed, and keys are removed
      // only after the loop, because a Hashtable cannot change while it is being enumerated.
      bool r = de.MoveNext();
      while( r )
      {
        ConnCtx ci = (ConnCtx)de.Value;
        object hkey = de.Key;
        r = de.MoveNext();

		// only if no active transaction
		if(ci.dtLastUsed < dtLimit && null == ci.Tran)
		{
			// With the limit at 11:40, 20 minutes before 12:00, a context last used at 11:30 with
			// no transaction is disposed, while one used at 11:50 stays.
			ci.Dispose();
			Resets.Add(hkey);
		}
      }

      foreach(object hkey in Resets)
      {
        s_Pool.Remove(hkey);
      }
    }
	}

    private static DateTime TimeLimit
    {
      get
      {
        return DateTime.Now.AddMinutes(-IdleTimeout);
      }
    }

    private static ConnCtx Conn
    {
      get
      {
        return (ConnCtx)s_Pool[Thread.CurrentThread.GetHashCode()];
      }
      set
      {
        lock(s_Pool)
        {
          s_Pool[Thread.CurrentThread.GetHashCode()] = value;
        }
      }
    }

    public static ConnCtx Ctx
    {
      get
      {
        ConnCtx ci = null;
        lock(s_Pool)
        {
          ci = Conn;
          // A missing context, or one whose connection is no longer open, is replaced. Each access
          // refreshes dtLastUsed, so the sweep skips contexts in use.
          if(null == ci || (ConnectionState.Open != ci.Conn.State))
		  {
            ci = new ConnCtx(s_ConnString);
            Conn = ci;
          }

          ci.dtLastUsed = DateTime.Now;
        }
        return ci;
      }
      set
      {
		  
        lock(s_Pool)
        {
          ConnCtx ci = Conn;

		  // Storing a context disposes the one the thread held before.
		  if(null != ci)
          {
            ci.Dispose();
          }

          // dump current one and store the new one
          Conn = value;
        }
      }
    }

    public class ConnCtx : IDisposable
    {
      public DateTime dtLastUsed = DateTime.Now;

      IDbConnection conn = null;
      IDbTransaction tran = null;

      int nTranLevel = 0;

	  public ConnCtx( string strConn )
	  {
        conn = new System.Data.Odbc.OdbcConnection(strConn);
        conn.Open();
	  }

	  public void Dispose()
	  {
        Close();
        GC.SuppressFinalize(this);
	  }

	  public IDbConnection Conn
      {
        get
        {
          return conn;
        }
      }

      public void BeginTran( IsolationLevel level )
      {
        // Only the outermost BeginTran opens a real transaction. Inner calls only raise the depth
        // counter, and their level argument is ignored.
        if( 0 == nTranLevel )
        {
          tran = conn.BeginTransaction( level );
        }

        nTranLevel++;
      }

      public void CommitTran()
      {
        if( null == tran )
        {
          throw new Exception( "No transaction to commit" );
        }

        // After two BeginTran calls, the first CommitTran only lowers the count, and the second
        // one commits.
        if( 1 == nTranLevel )
        {
          tran.Commit();
          tran.Dispose();
          tran = null;
        }

        nTranLevel--;
      }

      public void RollbackTran()
      {
        // Rolls back the whole transaction from any depth and resets the count, so a later
        // CommitTran from an outer caller throws.
        if( null != tran )
        {
          tran.Rollback();
          tran = null;
        }

        nTranLevel = 0;
      }
      
      public IDbTransaction Tran
      {
        get
        {
          return tran;
        }
      }

      private bool m_Closed = false;
      private void Close()
      {
        try
        {
          // m_Closed is set in finally, so closing runs at most once even if the rollback or close
          // throws. dtLastUsed at MinValue marks the context as idle.
          if( !m_Closed )
          {
            lock( this )
            {
              if( null != tran )
              {
                tran.Rollback();
                tran.Dispose();
              }
              if( null != conn )
              {
                conn.Close();
                conn.Dispose();
              }

              dtLastUsed = DateTime.MinValue;
              nTranLevel = 0;
            }
          }
        }
        catch
        {
        }
        finally
        {
          m_Closed = true;
        }
      }
    }
  }
}
