/*
 * Ice servant that records callback proxies from clients in Login and relays commands to them in
 * SendCmd. Login files each proxy into one of three synchronized tables chosen by identity
 * category, and SendCmd picks a table from destaddr: an empty value broadcasts to the general
 * table, "udpd" or "dxpd" broadcasts to that group, and anything else is parsed into a list of
 * keys in the general table. A client only receives commands after its Login has stored a proxy.
 */
using System;

using Ice;
using System.Collections;

using Utility;

namespace P2PCommandRouting
{
    class CommandRouter:P2P.ServerP2PDisp_
    {
        private const string regionname = "UpCommandServer";

        Ice.Communicator _communicator=null;
        /// <summary>
        /// Proxies whose identity category is neither "udpd" nor "dxpd", keyed by category rather
        /// than name; used by the empty-destaddr broadcast and by addressed sends.
        /// </summary>
        Hashtable clients;
        /// <summary>
        /// Proxies with category "udpd", keyed by identity name.
        /// </summary>
        Hashtable _clients_udpd;
        Hashtable _clients_tcpd;

        /// <summary>
        /// Proxies with category "dxpd", keyed by identity name.
        /// </summary>
        Hashtable _clients_dxpd;
        public CommandRouter(Ice.Communicator communicator)
        {
            // Synchronized wrappers lock single reads and writes but not enumeration, which is why
            // the broadcast methods iterate over clones.
            clients = Hashtable.Synchronized(new Hashtable());
            _clients_udpd = Hashtable.Synchronized(new Hashtable());
            _clients_tcpd = Hashtable.Synchronized(new Hashtable());
            _clients_dxpd = Hashtable.Synchronized(new Hashtable());

            _communicator = communicator;
        }

        public override bool Login(Identity ident, Current current__)
        {



                bool is_udpd = false;

                string category = ident.category;
                // A null or empty category stores nothing and the login is refused.
                if (string.IsNullOrEmpty(category))
                {
                    return false;

                }

                string portname=ident.name;
                if (_clients_tcpd.ContainsKey(portname))
                {
                    is_udpd = true;
                }
                else
                {
                    is_udpd = false;
                }
                // The proxy is built on the connection the Login call arrived on, so later DoCmd
                // calls go back to the client over that connection.
                Ice.ObjectPrx obj = current__.con.createProxy(ident);


                // uncheckedCast makes no remote call to confirm the interface.
                P2P.ClientP2PPrx first = global::P2P.ClientP2PPrxHelper.uncheckedCast(obj);

                if (ident.category == "udpd")
                {
                    // A repeated login under the same name replaces the earlier proxy.
                    _clients_udpd[portname] = first as P2P.ClientP2PPrx;
                }
                else if (ident.category == "dxpd")
                {
                    _clients_dxpd[portname] = first as P2P.ClientP2PPrx;
                }
                else
                {
                    // Category matching is case-sensitive, so an identity {category "UDPD", name
                    // "p1"} lands here under "UDPD", while {category "udpd", name "p1"} goes to
                    // _clients_udpd["p1"].
                    clients[category] = first as P2P.ClientP2PPrx;
                }


                return true;

            
        }
        /// <summary>
        /// Sends CMD to every proxy in clients with an empty destination. A failure on one client
        /// is logged and the loop moves on, and reply values and messages are only logged.
        /// </summary>
        void DoBroadcast_TCPDCmdTask(string CMD, string state)
        {
            try
            {
                // Cloning gives a snapshot, so a Login during the loop cannot break the
                // enumerator.
                foreach (DictionaryEntry cls in (Hashtable)clients.Clone())
                {
                    P2P.ClientP2PPrx cl = (P2P.ClientP2PPrx)cls.Value;
                    if (cl == null)
                    {
                        Utility.Log.Debug("TCPD DoCmdResponseTask", "broadcast DoCmd failed! client:" + cls.Key + " is null");
                        continue;
                    }
                    string message;
                    try
                    {
                        bool b = cl.DoCmd(CMD, "", state, out message);
                        if (b)
                        {
                            Utility.Log.Debug("TCPD DoCmdResponseTask", "发送命令到" + cls.Key + "成功");
                        }
                        else
                        {
                            Utility.Log.Debug("TCPD DoCmdResponseTask", "发送命令到" + cls.Key + "失败");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Utility.Log.Debug("TCPD DoCmdResponseTask", "发送命令到" + cls.Key + "失败: " + ex.Message);
                    }
                }

            }
            catch (System.Exception e)
            {
                Utility.Log.Debug("TCPD DoCmdResponseTask", e.Message);
            }
        }

        /// <summary>
        /// Same broadcast over the udpd group, except that no command goes to the entry whose key
        /// equals the command text.
        /// </summary>
        void DoBroadcast_UDPDCmdTask(string CMD, string state)
        {
            try
            {
                foreach (DictionaryEntry cls in (Hashtable)_clients_udpd.Clone())
                {
                    P2P.ClientP2PPrx cl = (P2P.ClientP2PPrx)cls.Value;
                    if (cl == null)
                    {
                        Utility.Log.Debug("UDPD DoCmdResponseTask", "broadcast DoCmd failed! client:" + cls.Key + " is null");
                        continue;
                    }
                    // Example: with CMD "p1", the client registered under name "p1" is skipped and
                    // every other udpd client gets the command.
                    if (CMD == cls.Key.ToString())
                    {

                        Utility.Log.Debug("UDPD DoCmdResponseTask", "skip DoCmd!");
                        continue;
                    }
                    string message;
                    try
                    {
                        bool b = cl.DoCmd(CMD, "", state, out message);
                        if (b)
                        {
                            Utility.Log.Debug("UDPD DoCmdResponseTask", "发送命令到" + cls.Key + "成功");
                        }
                        else
                        {
                            Utility.Log.Debug("UDPD DoCmdResponseTask", "发送命令到" + cls.Key + "失败");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Utility.Log.Debug("UDPD DoCmdResponseTask", "发送命令到" + cls.Key + "失败: " + ex.Message);
                    }
                }

            }
            catch (System.Exception e)
            {
                Utility.Log.Debug("UDPD DoCmdResponseTask", e.Message);
            }
        }
        /// <summary>
        /// Same broadcast over the dxpd group, with no entries skipped.
        /// </summary>
        void DoBroadcast_DXPDCmdTask(string CMD, string state)
        {
            try
            {
                foreach (DictionaryEntry cls in (Hashtable)_clients_dxpd.Clone())
                {
                    P2P.ClientP2PPrx cl = (P2P.ClientP2PPrx)cls.Value;
                    if (cl == null)
                    {
                        Utility.Log.Debug("broadcast DoCmdResponseTask", "broadcast DoCmd failed! client:" + cls.Key + " is null");
                        continue;
                    }
                    string message;
                    try
                    {
                        bool b = cl.DoCmd(CMD, "", state, out message);
                        if (b)
                        {
                            Utility.Log.Debug("broadcast DoCmdResponseTask", "发送命令到" + cls.Key + "成功");
                        }
                        else
                        {
                            Utility.Log.Debug("broadcast DoCmdResponseTask", "发送命令到" + cls.Key + "失败");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Utility.Log.Debug("broadcast DoCmdResponseTask", "发送命令到" + cls.Key + "失败: " + ex.Message);
                    }
                }

            }
            catch (System.Exception e)
            {
                Utility.Log.Debug("broadcast DoCmdResponseTask", e.Message);
            }
        }
        
        /// <summary>
        /// Broadcast branches always return true with an empty message, whatever each client
        /// answered.
        /// </summary>
        public override bool SendCmd(string CMD, string destaddr, string state, out string message__, Ice.Current __current)
        {
            message__ = "";


            if (string.IsNullOrEmpty(destaddr) )
            {
                DoBroadcast_TCPDCmdTask(CMD, state);
                return true;
            }
            // Only these two spellings select the udpd group, while the dxpd branch below matches
            // lowercase only.
            if (destaddr == "udpd" || destaddr == "UDPD")
            {
                DoBroadcast_UDPDCmdTask(CMD, state);
                



                Utility.Log.Debug(regionname, "转发UDPD设置命令成功");
                return true;
            }
            if (destaddr == "dxpd")
            {
                DoBroadcast_DXPDCmdTask( CMD, state);




                Utility.Log.Debug(regionname, "转发DXPD设置命令成功");
                return true;
            }
            // Anything else is split by ParseStringParam_sx into keys that are looked up in
            // clients.
            string[] address_array = Utility.StringDealer.ParseStringParam_sx(destaddr);

            foreach (string addr in address_array)
            {


                // An unknown key is logged and skipped and does not change the result.
                if (!clients.Contains(addr))
                {

                    Utility.Log.Debug(regionname, string.Format("this client {0} is not login,send failedc", addr));
                    continue;
                }

                try
                {
                    P2P.ClientP2PPrx cl = (P2P.ClientP2PPrx)clients[addr];

                    // message__ is overwritten on each send, so the caller sees the reply of the
                    // last client reached.
                    bool b=cl.DoCmd(CMD, addr, state,out message__);
                    if (b)
                    {
                        Utility.Log.Debug(regionname, "发送命令到" + addr + "成功");
                    }
                    else
                    {
                        Utility.Log.Debug(regionname, "发送命令到" + addr + "失败");
                    }
                }
                catch(System.Exception e)
                {
                    Utility.Log.Debug(regionname, e.Message);

                    // The first exception stops the loop: later addresses are not tried, earlier
                    // sends stay done, and the caller gets false with the exception text.
                    message__ = e.Message;

                    return false;

                }


            }

            // True even when every key was unknown or every DoCmd returned false.
            return true;
        }
    }
}
