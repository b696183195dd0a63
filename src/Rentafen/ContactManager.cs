/*
 * Reads and writes a contact list as an XML file named database.xml in a settable work directory.
 * Load streams CONTACT elements from the file into caller-owned lists and a hash-to-id dictionary,
 * keeping only contacts with a nonempty hash not already in the dictionary, and unless a valid
 * license is given it stops after a capped number of contacts. Save moves any existing file to
 * database.bac, then writes every contact with its note and extra fields, recording each contact's
 * photo name in the list exposed by UsedPhotos. Both methods build their paths from WorkDirectory,
 * so it must be set before either call.
 */
using System;
using System.Collections.Generic;
using Contact;
using Picture;
using System.IO;
using System.Xml;
using System.Management;

namespace Rentafen
{
    /// <summary>
    /// Holds no contact data of its own: callers pass in the lists, and the only state kept is the
    /// work directory and the photo names gathered by the last Save.
    /// </summary>
    class ContactManager
    {
        /// <summary>
        /// An empty value makes both file paths relative to the process's current directory.
        /// </summary>
        private string workDirectory = "";
        private List<string> listUsedPhotos = new List<string>();

        public string WorkDirectory
        {
            get
            {
                return workDirectory;
            }
            set
            {
                workDirectory = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a reference taken earlier changes on the
        /// next Save.
        /// </summary>
        public List<string> UsedPhotos
        {
            get
            {
                return listUsedPhotos;
            }
        }

        /// <summary>
        /// Returns true once the reader reaches the end of the file or the contact cap is hit;
        /// returns false if the file cannot be opened or the XML is malformed. In that case the
        /// lists may already be cleared and partly filled. A failure inside one contact is
        /// swallowed and only skips that contact.
        /// </summary>
        public bool Load(ref List<ContactInfo> contacts, ref List<uint> contactIds,
            ref Dictionary<string, uint> dictionary, ref License license)
        {
            // Numbers every CONTACT element in file order, including ones later skipped, so ids
            // can have gaps: with three contacts where the second lacks a hash, the stored ids are
            // 0 and 2.
            uint current = 0;
            uint maxCount = 0;
            uint loaded = 0;
            bool ret = false;
            // Stays false when license is null, so the cap check at the bottom still applies, with
            // maxCount left at 0.
            bool licenseValid = false;

            string filename = "database.xml";
            string fullname = workDirectory;

            if (license != null)
            {
                licenseValid = license.IsLicenseValid();

                if ( !licenseValid )
                    maxCount = (uint)license.ContactLimit;
            }

            // Joins with a backslash, e.g. a work directory of C:\data gives C:\data\database.xml.
            if (fullname.Length > 0)
                fullname = fullname + "\\" + filename;
            else
                fullname = filename;

            XmlTextReader xmlReader = null;
            try
            {
                xmlReader = new XmlTextReader(fullname);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // file refers to.
                xmlReader.XmlResolver = null;

                // The dictionary is not cleared here, so hashes the caller already put in it cause
                // matching contacts to be skipped.
                contacts.Clear();
                contactIds.Clear();

                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "CONTACT")
                    {
                        try
                        {

                            ContactInfo contact = new ContactInfo();

                            contact.Id = current;
                            current++;

                            if( xmlReader.GetAttribute("first") != null )
                                contact.FirstName = xmlReader.GetAttribute("first");
                            if (xmlReader.GetAttribute("middle") != null)
                                contact.MiddleName = xmlReader.GetAttribute("middle");
                            if (xmlReader.GetAttribute("last") != null)
                                contact.LastName = xmlReader.GetAttribute("last");
                            // The text must be True or False in any letter case, which is what
                            // Save writes. Other text makes bool.Parse throw, and the outer catch
                            // drops the whole contact.
                            if (xmlReader.GetAttribute("sex") != null)
                                contact.Male = bool.Parse( xmlReader.GetAttribute("sex") );
                            if (xmlReader.GetAttribute("email") != null)
                                contact.Email = xmlReader.GetAttribute("email");
                            if (xmlReader.GetAttribute("phone") != null)
                                contact.Phone = xmlReader.GetAttribute("phone");
                            if (xmlReader.GetAttribute("address") != null)
                                contact.Address = xmlReader.GetAttribute("address");
                            if (xmlReader.GetAttribute("photo") != null)
                                contact.Picture = xmlReader.GetAttribute("photo");
                            if (xmlReader.GetAttribute("hash") != null)
                                contact.Hash = xmlReader.GetAttribute("hash");

                            // Attributes are read first, while the reader still sits on the
                            // CONTACT start tag. The subtree reader then walks that element and
                            // its descendants; its first node is the CONTACT element itself, which
                            // matches neither FIELD nor NOTE.
                            XmlReader subTreeReader = xmlReader.ReadSubtree();

                            if (subTreeReader != null)
                            {
                                while (subTreeReader.Read())
                                {
                                    if (subTreeReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subTreeReader.Name == "FIELD")
                                        {
                                            string name = "";
                                            string val = "";
                                            try
                                            {
                                                if (subTreeReader.GetAttribute("name") != null)
                                                    name = subTreeReader.GetAttribute("name");
                                                if (subTreeReader.GetAttribute("value") != null)
                                                    val = subTreeReader.GetAttribute("value");

                                                // A field with an empty name or empty value is
                                                // dropped, so a field saved with an empty value does
                                                // not come back on reload.
                                                if (name.Length > 0 && val.Length > 0)
                                                {
                                                    contact.AddField(name, val);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        else if (subTreeReader.Name == "NOTE")
                                        {
                                            try
                                            {
                                                // If several NOTE elements appear, the last one read
                                                // wins.
                                                if (subTreeReader.GetAttribute("value") != null)
                                                    contact.Note = subTreeReader.GetAttribute("value");
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        } // end of else if (subTreeReader.Name == "NOTE")
                                    } // end of if (subTreeReader.NodeType == XmlNodeType.Element)
                                } // end of while (subTreeReader.Read())
                            } // end of if (subTreeReader != null)

                            // Contacts with an empty hash are dropped, because the hash is the
                            // dictionary key used to find a contact's id.
                            if (contact.Hash.Length > 0)
                            {
                                try
                                {

                                    // The dictionary Add runs first, so a duplicate hash throws
                                    // before the contact reaches either list, keeping the lists
                                    // and the dictionary in step. Inserting at Count appends.
                                    dictionary.Add(contact.Hash, contact.Id);
                                    contacts.Insert(contacts.Count, contact);
                                    contactIds.Insert(contactIds.Count, contact.Id);

                                    loaded++;
                                    // Only stored contacts count toward the cap. With ContactLimit
                                    // 5 and an invalid license, the fifth stored contact makes
                                    // loaded 5 >= 5. This break sits inside the try but exits the
                                    // outer Read loop, and the method still returns true. With
                                    // maxCount 0, the first stored contact already stops it.
                                    if (!licenseValid && loaded >= maxCount)
                                        break;
                                }
                                catch (Exception)
                                {
                                }
                            } // end of if (contact.Hash.Length > 0)
                        }
                        catch (Exception)
                        {
                        }
                    } // end of if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "CONTACT")
                }
                xmlReader.Close();

                ret = true;
            }
            catch (Exception)
            {
                // Releases the file handle before the exception is swallowed and false is
                // returned.
                if (xmlReader != null)
                    xmlReader.Close();
            }

            return ret;
        }

        /// <summary>
        /// Returns true only if the document was written. A failed backup does not stop the save,
        /// and any other exception is swallowed and yields false.
        /// </summary>
        public bool Save(ref List<ContactInfo> contacts)
        {
            bool ret = false;

            // The backup takes the work directory too only when one is set; otherwise both names
            // stay relative.
            string backupname = "database.bac";
            string fullname = "database.xml";

            if (workDirectory.Length > 0)
            {
                fullname = workDirectory + "\\" + fullname;
                backupname = workDirectory + "\\" + backupname;
            }
            else
                fullname = "database.xml";

            try
            {
                // Keeps one generation of backup: the old backup is deleted, then the current file
                // is renamed over it. If either step fails, the error is ignored and the new save
                // goes ahead.
                if (File.Exists(fullname))
                {
                    try
                    {
                        if (File.Exists(backupname))
                            File.Delete(backupname);

                        File.Move(fullname, backupname);
                    }
                    catch (Exception)
                    {
                    }
                }

                XmlDocument xmlOutput = new XmlDocument();
                if (xmlOutput != null)
                {
                    // Rebuilt from scratch on each save with one entry per contact, in order,
                    // including empty or repeated names. An exception partway through leaves it
                    // partly filled.
                    listUsedPhotos.Clear();
                    XmlElement xmlRootNode = xmlOutput.CreateElement("CONTACTS");
                    xmlOutput.AppendChild(xmlRootNode);

                    for (int i = 0; i < contacts.Count; i++)
                    {
                        XmlElement xmlNode = xmlOutput.CreateElement("CONTACT");

                        XmlAttribute firstAttr = xmlOutput.CreateAttribute("first");
                        firstAttr.Value = contacts[i].FirstName;
                        xmlNode.Attributes.Append(firstAttr);

                        XmlAttribute middleAttr = xmlOutput.CreateAttribute("middle");
                        middleAttr.Value = contacts[i].MiddleName;
                        xmlNode.Attributes.Append(middleAttr);

                        XmlAttribute lastAttr = xmlOutput.CreateAttribute("last");
                        lastAttr.Value = contacts[i].LastName;
                        xmlNode.Attributes.Append(lastAttr);

                        XmlAttribute sexAttr = xmlOutput.CreateAttribute("sex");
                        // Gives True or False, which Load's bool.Parse reads back.
                        sexAttr.Value = contacts[i].Male.ToString();
                        xmlNode.Attributes.Append(sexAttr);

                        XmlAttribute emailAttr = xmlOutput.CreateAttribute("email");
                        emailAttr.Value = contacts[i].Email;
                        xmlNode.Attributes.Append(emailAttr);

                        XmlAttribute phoneAttr = xmlOutput.CreateAttribute("phone");
                        phoneAttr.Value = contacts[i].Phone;
                        xmlNode.Attributes.Append(phoneAttr);

                        XmlAttribute addrAttr = xmlOutput.CreateAttribute("address");
                        addrAttr.Value = contacts[i].Address;
                        xmlNode.Attributes.Append(addrAttr);

                        XmlAttribute pictureAttr = xmlOutput.CreateAttribute("photo");
                        pictureAttr.Value = contacts[i].Picture;
                        xmlNode.Attributes.Append(pictureAttr);
                        listUsedPhotos.Add(contacts[i].Picture);

                        XmlAttribute hashAttr = xmlOutput.CreateAttribute("hash");
                        hashAttr.Value = contacts[i].Hash;
                        xmlNode.Attributes.Append(hashAttr);

                        // A NOTE element is written even for an empty note. The FIELD elements
                        // then follow it in index order, from 0 to FieldCount minus 1.
                        XmlElement noteNode = xmlOutput.CreateElement("NOTE");
                        XmlAttribute noteAttr = xmlOutput.CreateAttribute("value");
                        noteAttr.Value = contacts[i].Note;
                        noteNode.Attributes.Append(noteAttr);
                        xmlNode.AppendChild(noteNode);

                        for (int j=0; j < contacts[i].FieldCount; j++)
                        {
                            string name = "";
                            string val = "";
                            contacts[i].GetField(j, ref name, ref val);

                            XmlElement fieldNode = xmlOutput.CreateElement("FIELD");
                            XmlAttribute fieldName = xmlOutput.CreateAttribute("name");
                            fieldName.Value = name;
                            fieldNode.Attributes.Append(fieldName);

                            XmlAttribute fieldValue = xmlOutput.CreateAttribute("value");
                            fieldValue.Value = val;
                            fieldNode.Attributes.Append(fieldValue);

                            xmlNode.AppendChild(fieldNode);
                        }

                        xmlRootNode.AppendChild(xmlNode);
                    }

                    // Writes over any file at this path, which matters if the earlier move to the
                    // backup failed.
                    xmlOutput.Save(fullname);

                    ret = true;
                }
            }
            catch (Exception)
            {
            }
            
            return ret;
        }
    }
}
