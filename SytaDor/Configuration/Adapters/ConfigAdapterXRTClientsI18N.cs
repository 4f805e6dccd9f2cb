/*
 * Moves the echo client user list between the device and the XrtSettings/EchoClients section of an
 * XML configuration, holding it in ClientFile. The device serial given to the constructor is
 * required for the XML paths. It is passed to EchoUserI18N's password decoder on load and to its
 * encoder on save. With an empty serial, both XML methods return false without reading or changing
 * anything. The legacy methods send a single request through NnmCommHelper and judge the reply
 * only by its type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using System.Threading;
using SytaDor.Adcc;
using SytaDor.Connections;
using SytaDor.Util.Communication;
 
namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterXrtClientsI18N : ConfigAdapter
    {
        /// <summary>
        /// Null after the serial-only constructor until a load succeeds; SaveLegacy and SaveToXml
        /// use it as it stands.
        /// </summary>
        public EchoUserFileI18N ClientFile { get; private set; }
 
        private string deviceSerial = string.Empty;
 
        public ConfigAdapterXrtClientsI18N(string deviceSerial)
        {
            this.deviceSerial = deviceSerial;
        }
        public ConfigAdapterXrtClientsI18N(EchoUserFileI18N clientFile, string deviceSerial)
        {
            ClientFile = clientFile;
            this.deviceSerial = deviceSerial;
        }
 
        /// <summary>
        /// makes actual message transaction to device and captures data as necessary
        /// </summary>
        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            bool didLoadSuccesfully = false;
 
            NnmUserListReq userListReq = new NnmUserListReq();
            // A reply of any other type, or none, gives null and leaves ClientFile unchanged.
            NnmUserListResponseI18N response = NnmCommHelper.DoNnmTransaction(ct, connection, userListReq, 1500, 3) as NnmUserListResponseI18N;
            if (response != null)
            {
                ClientFile = response.EchoUserFile;
                didLoadSuccesfully = true;
            }
 
            return didLoadSuccesfully;
        }
         
        /// <summary>
        /// makes actual message transaction to device to save data
        /// </summary>
        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            NnmUserListSaveI18N saveRequest = new NnmUserListSaveI18N();
            saveRequest.EchoUserFile = ClientFile;
 
            // Success means only that the reply is an NnmAck.
            return (NnmCommHelper.DoNnmTransaction(ct, connection, saveRequest, 1500, 3) as NnmAck != null);
        }
 
        /// <summary>
        /// does protocol-less processing to load object from xml
        /// </summary>
        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            bool didLoadSuccesfully = false;
            if(!String.IsNullOrEmpty(deviceSerial))
            {
                // ClientFile is replaced before the XML is examined, so a document without the
                // EchoClients section still leaves an empty list here while the method returns
                // false.
                ClientFile = new EchoUserFileI18N();
                ClientFile.EchoUserList = new EchoUserListI18N();
 
                XElement globalConfigElement = xDoc.Element("globalConfig");
                if(globalConfigElement != null)
                {
                    XElement xrtSettingsElement = globalConfigElement.Element("XrtSettings");
                    if(xrtSettingsElement != null)
                    {
                        XElement echoClientsElement = xrtSettingsElement.Element("EchoClients");
                        if(echoClientsElement != null)
                        {
                            IEnumerable<XElement> echoClientElements = echoClientsElement.Elements("EchoClient");
                            // ct is not checked in this loop, so every EchoClient element is read
                            // even after cancellation.
                            foreach(XElement echoClientElement in echoClientElements)
                            {
                                EchoUserI18N client = new EchoUserI18N();
                                // The client is added first, so any field whose element is missing
                                // or does not parse as an integer keeps its default value.
                                ClientFile.EchoUserList.AddLast(client);
 
                                var idElement = echoClientElement.Element("id");
                                if (idElement != null)
                                {
                                    int id;
                                    if (Int32.TryParse(idElement.Value, out id))
                                    {
                                        client.Id = id;
                                    }
                                }
 
                                idElement = echoClientElement.Element("featureAuthorizationFlags");
                                if (idElement != null)
                                {
                                    int featureAuthFlags;
                                    if (Int32.TryParse(idElement.Value, out featureAuthFlags))
                                    {
                                        client.FeatureAuthFlags = featureAuthFlags;
                                    }
                                }
 
                                idElement = echoClientElement.Element("username");
                                if (idElement != null)
                                {
                                    client.Username = idElement.Value;
                                }
 
                                idElement = echoClientElement.Element("maxTalkpaths");
                                if (idElement != null)
                                {
                                    int maxTalkpaths;
                                    if (Int32.TryParse(idElement.Value, out maxTalkpaths))
                                    {
                                        client.MaxTalkpaths = maxTalkpaths;
                                    }
                                }
 
                                // Both talkpath lists start empty and gain only the item values
                                // that parse as integers; other items are skipped silently.
                                client.GroupTalkpaths = new List<Int32>();
                                var groupTalkpathElements = echoClientElement.Element("AuthorizedGroupTalkPathGroupIds");
                                if (groupTalkpathElements != null)
                                {
                                    var subItem = groupTalkpathElements.Elements("item");
                                    foreach (var subElement in subItem)
                                    {
                                        int talkpath;
                                        if (Int32.TryParse(subElement.Value, out talkpath))
                                        {
                                            client.GroupTalkpaths.Add(talkpath);
                                        }
                                    }
                                }
 
                                client.PrivateTalkpaths = new List<Int32>();
                                var privateTalkpathElements = echoClientElement.Element("AuthorizedPrivateTalkPathSuids");
                                if (privateTalkpathElements != null)
                                {
                                    var subItem = privateTalkpathElements.Elements("item");
                                    foreach (var subElement in subItem)
                                    {
                                        int talkpath;
                                        if (Int32.TryParse(subElement.Value, out talkpath))
                                        {
                                            client.PrivateTalkpaths.Add(talkpath);
                                        }
                                    }
                                }
 
                                idElement = echoClientElement.Element("password");
                                if (idElement != null)
                                {
                                    // Decoding depends on deviceSerial, which SaveToXml also
                                    // passes to the matching encoder.
                                    client.UserPassword = EchoUserI18N.GetDecodedPassword(deviceSerial, idElement.Value);
                                }
                            }
                            // Success as soon as EchoClients exists, even if it holds no
                            // EchoClient elements.
                            didLoadSuccesfully = true;
                        }
                    }
                }
            }
 
            return didLoadSuccesfully;       
        }
 
        /// <summary>
        /// does protocol-less processing to populate xml document with object's data
        /// </summary>
        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            // Stays false, with xDoc unchanged, when the serial is empty or globalConfig is
            // absent.
            bool didSaveSuccesfully = false;
            if(!String.IsNullOrEmpty(deviceSerial))
            {
                XElement globalConfigElement = xDoc.Element("globalConfig");
                if(globalConfigElement != null)
                {
                    XElement xrtSettingsElement = globalConfigElement.Element("XrtSettings");
                    if(xrtSettingsElement != null)
                    {
                        XElement echoClientsElement = xrtSettingsElement.Element("EchoClients");
                        if(echoClientsElement != null)
                        {
                            // The old EchoClients element is removed and a fresh one is appended
                            // below, so it ends up as the last child of XrtSettings.
                            echoClientsElement.Remove();
                        }
                    }
                    else
                    {
                        // A missing XrtSettings is created so the client list always has a parent.
                        xrtSettingsElement = new XElement("XrtSettings");
                        globalConfigElement.Add(xrtSettingsElement);
                    }
 
                    if(xrtSettingsElement != null)
                    {
                        // Built eagerly from ClientFile.EchoUserList, so a null ClientFile throws
                        // here; each talkpath value becomes one item element, the same shape that
                        // LoadFromXml reads back.
                        XElement echoClientsElement = new XElement("EchoClients",
                                            from client in ClientFile.EchoUserList
                                            select
                                            new XElement("EchoClient", 
                                                new XElement("id", client.Id),
                                                new XElement("featureAuthorizationFlags", client.FeatureAuthFlags.ToString(CultureInfo.InvariantCulture)),
                                                new XElement("username", client.Username),
                                                new XElement("maxTalkpaths", client.MaxTalkpaths.ToString(CultureInfo.InvariantCulture)),
                                                new XElement("AuthorizedGroupTalkPathGroupIds",
                                                             from x in client.GroupTalkpaths select new XElement("item", x)),
                                                new XElement("AuthorizedPrivateTalkPathSuids",
                                                             from x in client.PrivateTalkpaths select new XElement("item", x)),
                                                new XElement("password", EchoUserI18N.GetXmlEncodedPassword(deviceSerial, client))));
 
                        xrtSettingsElement.Add(echoClientsElement);
                        didSaveSuccesfully = true;
                    }
                }
            }
 
            return didSaveSuccesfully;
        }
    }
}
