/*
 * Saves selected contacts to a portable file and reads such files back into contact objects.
 * Export looks up each id from IDs in the given contact list, writes an XML document to a
 * temporary file, compresses it with Deflate, XORs every byte with a fixed mask and writes the
 * result to Filepath. ReadImportFile reverses those steps: it undoes the XOR, inflates the data
 * into a temporary file, then ParseImportFile builds ContactInfo objects from the XML. Photos
 * travel inside the XML as Base64 and are read from or written to the folder set through
 * PhotoPath, but only for paths IsInPhotoFolder accepts. IDs and Filepath must be set before
 * Export, which otherwise writes nothing.
 */
namespace Rentafen
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Text;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Contact;
    using System.IO.Compression;
    using System.Diagnostics;
    
    internal class ExportManager
    {
        #region Class Properties

        /// <summary>
        /// Folder that photo files are read from on export and written to on import; every photo
        /// path is this folder plus a backslash plus the contact's Picture value.
        /// </summary>
        public string PhotoPath { set { pathPhoto = value; } }

        public string PicturePath { set { pathPicture = value; } }

        public string Filepath { set { filepath = value; } }

        /// <summary>
        /// Ids of the contacts to export, in the order they are written; ids with no matching
        /// contact are skipped.
        /// </summary>
        public List<uint> IDs { set { listIds = value; } }

        #endregion  Class Properties
        
        #region Class Variables

        private List<uint> listIds;
        private string filepath = "";
        private string pathPhoto = "";
        private string pathPicture = "";

        #endregion  Class Variables

        #region Class Methods
        
        /// <summary>
        /// Returns null when the file is missing or empty; otherwise returns the list
        /// ParseImportFile builds, which is empty when decompression fails. The temporary file from
        /// GetTempFileName is deleted at the end.
        /// </summary>
        public List<ContactInfo> ReadImportFile(string filepath)
        {
            List<ContactInfo> list = null;
            string tempPath = Path.GetTempFileName();

            if (File.Exists(filepath))
            {
                // read file
                FileStream file = new FileStream(filepath, FileMode.Open);

                if (file != null && file.Length > 0)
                {
                    byte[] fileData = new byte[file.Length];

                    if (fileData != null)
                    {
                        // read and decrypt data
                        file.Read(fileData, 0, fileData.Length);
                        // XOR with the same mask undoes the masking Export applied, so the same
                        // method serves both directions.
                        Encrypt(ref fileData);

                        // decompress
                        MemoryStream memStream = new MemoryStream();
                        memStream.Write(fileData, 0, fileData.Length);
                        // Rewind so the decompressor reads the unmasked data from its first byte.
                        memStream.Position = 0;

                        DeflateStream stream = new DeflateStream(memStream, CompressionMode.Decompress);
                        int total = 0;
                        int readed = 0;

                        if (stream != null)
                        {
                            // The output buffer starts at twice the input size, at least 100
                            // bytes, and is doubled whenever fewer than 100 bytes are free, so
                            // each 100-byte Read below always fits. Example: a 40-byte file gives
                            // 80, raised to 100; once 100 bytes are read no space is left and it
                            // grows to 200.
                            byte[] temp = new byte[fileData.Length * 2];
                            if (temp.Length < 100)
                                Array.Resize(ref temp, 100);
                            int count;
                            try
                            {
                                // Read returns 0 at the end of the compressed data; readed is the
                                // write offset and total the byte count, and both advance
                                // together.
                                while ((count = stream.Read(temp, readed, 100)) != 0)
                                {
                                    readed += count;
                                    total += count;
                                    if (temp.Length - readed < 100)
                                        Array.Resize(ref temp, temp.Length * 2);
                                }
                            }
                            catch (Exception e)
                            {
                                // A file that is not an export imports nothing.
                                MessageBox.Show(e.Message, "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // With total at zero an empty temporary file is written, and
                                // parsing it yields an empty list.
                                total = 0;
                            }

                            // write to file
                            FileStream tempFile = new FileStream(tempPath, FileMode.Create);
                            if (temp != null && tempFile != null)
                            {
                                stream.Read(temp, 0, total);
                                // Only the first total bytes of the buffer hold decompressed XML;
                                // the rest is spare capacity.
                                tempFile.Write(temp, 0, total);
                                tempFile.Close();

                                // parse data file
                                list = ParseImportFile(tempPath);
                            }
                            memStream.Close();
                        }
                    }
                    file.Close();
                }
            }
            // Deletion errors are ignored so a locked or missing temp file cannot stop the result
            // from being returned.
            try { File.Delete(tempPath); }
            catch (Exception) { }
            return(list);
        }

        /// <summary>
        /// Scans the XML for CONTACT elements, matched case-insensitively, and builds one
        /// ContactInfo per element. Attributes are optional; a missing one leaves the ContactInfo
        /// default. Any exception, such as a non-numeric id or a sex value that is not a boolean,
        /// ends parsing, and the contacts added so far are returned.
        /// </summary>
        private List<ContactInfo> ParseImportFile(string filepath)
        {
            List<ContactInfo> list = new List<ContactInfo>();
            XmlReader xReader = null;
            if (File.Exists(filepath))
            {
                try
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    settings.IgnoreProcessingInstructions = true;
                    settings.IgnoreWhitespace = true;

                    xReader = XmlReader.Create(filepath, settings);
                    while (xReader.Read())
                    {
                        if (xReader.NodeType == XmlNodeType.Element && 
                            String.Compare(xReader.LocalName, "CONTACT", true) == 0)
                        {
                            ContactInfo contact = new ContactInfo();

                            if (xReader.GetAttribute("id") != null)
                                contact.Id = uint.Parse(xReader.GetAttribute("id"));

                            if (xReader.GetAttribute("first") != null)
                                contact.FirstName = xReader.GetAttribute("first");

                            if (xReader.GetAttribute("middle") != null)
                                contact.MiddleName = xReader.GetAttribute("middle");

                            if (xReader.GetAttribute("last") != null)
                                contact.LastName = xReader.GetAttribute("last");

                            // The sex attribute holds the Male flag as Export writes it, so it
                            // must parse as a boolean.
                            if (xReader.GetAttribute("sex") != null)
                                contact.Male = bool.Parse(xReader.GetAttribute("sex"));

                            if (xReader.GetAttribute("email") != null)
                                contact.Email = xReader.GetAttribute("email");

                            if (xReader.GetAttribute("phone") != null)
                                contact.Phone = xReader.GetAttribute("phone");

                            if (xReader.GetAttribute("address") != null)
                                contact.Address = xReader.GetAttribute("address");

                            if (xReader.GetAttribute("note") != null)
                                contact.Note = xReader.GetAttribute("note");

                            if (xReader.GetAttribute("picture") != null)
                                contact.Picture = xReader.GetAttribute("picture");

                            if (xReader.GetAttribute("hash") != null)
                            {
                                contact.Hash = xReader.GetAttribute("hash");
                                // Sends the hash to trace listeners, pairing with the WRITTEN line
                                // Export produces so both sides can be compared.
                                Trace.WriteLine("READ: " + contact.Hash);
                            }

                            // Reads the child elements of this CONTACT only; the subtree ends at
                            // the CONTACT end tag, so children of the next contact are not taken
                            // here.
                            XmlReader subTreeReader = xReader.ReadSubtree();
                            if (subTreeReader != null)
                            {
                                while (subTreeReader.Read())
                                {
                                    if (subTreeReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (String.Compare(xReader.LocalName, "FIELD", true) == 0)
                                        {
                                            string name = "";
                                            string val = "";

                                            if (xReader.GetAttribute("name") != null)
                                                name = xReader.GetAttribute("name");

                                            if (xReader.GetAttribute("value") != null)
                                                val = xReader.GetAttribute("value");

                                            // A FIELD with a missing name or value still adds a
                                            // field, using an empty string for the missing part.
                                            contact.AddField(name, val);
                                        }
                                        else if (String.Compare(xReader.LocalName, "PHOTO", true) == 0)
                                        {
                                            // The photo is stored under the contact's Picture
                                            // name, so PHOTO relies on the picture attribute read
                                            // earlier.
                                            string fp = pathPhoto + "\\" + contact.Picture;

                                            // only save image if it doesn't already exist
                                            if (IsInPhotoFolder(fp) && !File.Exists(fp))
                                            {
                                                byte[] data = null;

                                                if (xReader.GetAttribute("data") != null)
                                                {
                                                    // FromBase64String throws on malformed data, which
                                                    // ends parsing of the whole file through the outer
                                                    // catch.
                                                    data = Convert.FromBase64String(xReader.GetAttribute("data"));

                                                    if (data != null && data.Length > 0)
                                                    {
                                                        FileStream file = new FileStream(fp, FileMode.Create);
                                                        if (file != null)
                                                        {
                                                            file.Write(data, 0, data.Length);
                                                            file.Close();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The contact is added after its subtree is consumed, so its fields
                            // and photo are already handled.
                            list.Add(contact);
                        }
                    }
                    xReader.Close();
                }
                catch (Exception)
                {
                    if (xReader != null)
                        xReader.Close();
                }
            }
            return(list);
        }

        public void Export(ref List<ContactInfo> contacts)
        {
            // Sequence number written as each exported contact's id; it advances only for contacts
            // actually found.
            uint contactNo = 0;
            bool found = false;
            ContactInfo contact = null;
            string tempPath = Path.GetTempFileName();

            if (contacts != null && listIds != null && filepath.Length > 0)
            {
                try
                {
                    // create xml writer
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.UTF8;
                    settings.Indent = false;
                    // With CheckCharacters off, the writer does not reject characters that are
                    // invalid in XML.
                    settings.CheckCharacters = false;

                    XmlWriter writer = XmlWriter.Create(tempPath, settings);
                    writer.WriteStartDocument();
                    writer.WriteStartElement("CONTACTS");

                    // write contact to xml file
                    for (int i=0; i<listIds.Count; i++)
                    {
                        found = false;
                        contact = null;
                        // Linear search for the first contact with this id; with n ids and m
                        // contacts this costs up to n times m comparisons.
                        for (int j=0; j<contacts.Count; j++)
                        {
                            if (contacts[j].Id == listIds[i])
                            {
                                contact = contacts[j];
                                found = true;
                                break;
                            }
                        }

                        if (found && contact != null)
                        {
                            writer.WriteStartElement("CONTACT");
                                                        
                            writer.WriteStartAttribute("id");
                            writer.WriteValue(contactNo++);
                            writer.WriteEndAttribute();
                            
                            writer.WriteStartAttribute("first");
                            writer.WriteValue(contact.FirstName);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("middle");
                            writer.WriteValue(contact.MiddleName);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("last");
                            writer.WriteValue(contact.LastName);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("sex");
                            writer.WriteValue(contact.Male);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("email");
                            writer.WriteValue(contact.Email);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("phone");
                            writer.WriteValue(contact.Phone);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("address");
                            writer.WriteValue(contact.Address);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("note");
                            writer.WriteValue(contact.Note);
                            writer.WriteEndAttribute();

                            writer.WriteStartAttribute("picture");
                            writer.WriteValue(contact.Picture);
                            writer.WriteEndAttribute();

                            // The hash is copied unchanged so an import carries it back; the Trace
                            // line after it pairs with the READ line in ParseImportFile.
                            writer.WriteStartAttribute("hash");
                            writer.WriteValue(contact.Hash);
                            writer.WriteEndAttribute();

                            Trace.WriteLine("WRITTEN: " + contact.Hash);

                            // write fields
                            for (int k=0; k<contact.FieldCount; k++)
                            {
                                string name = "";
                                string val = "";
                                contact.GetField(k, ref name, ref val);

                                writer.WriteStartElement("FIELD");

                                writer.WriteStartAttribute("name");
                                writer.WriteValue(name);
                                writer.WriteEndAttribute();

                                writer.WriteStartAttribute("value");
                                writer.WriteValue(val);
                                writer.WriteEndAttribute();
                                
                                writer.WriteEndElement();
                            }

                            // write photo if it exists
                            byte[] data = null;

                            // The path check keeps a Picture value that resolves outside the photo
                            // folder from being read into the export.
                            if (IsInPhotoFolder(pathPhoto + "\\" + contact.Picture) && File.Exists(pathPhoto + "\\" + contact.Picture))
                                data = GetFileData(pathPhoto + "\\" + contact.Picture);

                            // GetFileData returns null on a read error and an empty array for an
                            // empty file; neither produces a PHOTO element.
                            if (data != null && data.Length > 0)
                            {
                                writer.WriteStartElement("PHOTO");
                                writer.WriteStartAttribute("data");
                                writer.WriteValue(Convert.ToBase64String(data));
                                writer.WriteEndAttribute();
                                writer.WriteEndElement();
                            }
                            // Closes CONTACT after its FIELD and PHOTO children, matching the
                            // subtree ParseImportFile reads.
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Flush();
                    writer.Close();

                    if (File.Exists(tempPath))
                    {
                        FileStream tmpFile = new FileStream(tempPath, FileMode.Open);
                        if (tmpFile != null)
                        {
                            // read all lines from data file
                            byte[] fileData = new byte[tmpFile.Length];
                            if (fileData != null)
                            {
                                tmpFile.Read(fileData, 0, fileData.Length);

                                // compress data
                                MemoryStream memStream = new MemoryStream();
                                // leaveOpen is true so closing the DeflateStream, which flushes
                                // the final compressed block, leaves memStream available for
                                // reading the result.
                                DeflateStream stream = new DeflateStream(memStream, CompressionMode.Compress, true);
                                stream.Write(fileData, 0, fileData.Length);
                                stream.Close();

                                // write data to file
                                if (memStream.Length > 0)
                                {
                                    FileStream file = new FileStream(filepath, FileMode.Create);
                                    byte[] data = new byte[memStream.Length];

                                    if (file != null && data != null)
                                    {
                                        // ToArray replaces the preallocated buffer with a copy of
                                        // the stream's content, whose length equals
                                        // memStream.Length.
                                        data = memStream.ToArray();
                                        Encrypt(ref data); // encrypt data

                                        file.Write(data, 0, data.Length);
                                        file.Close();
                                    }
                                }
                                memStream.Close();
                            }
                            tmpFile.Close();
                        }
                        // The temp file is removed here on success; the delete after the try
                        // covers paths where an exception skipped this line.
                        File.Delete(tempPath);
                    }
                }
                catch (Exception e) 
                { 
                    // Any failure while writing is reported in a message box and the method
                    // returns normally.
                    MessageBox.Show(e.Message, "Rentafen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            try { File.Delete(tempPath); }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the file's bytes, an empty array for an empty file, or null if opening or
        /// reading throws.
        /// </summary>
        private byte[] GetFileData(string filepath)
        {
            byte[] data = null;
            try
            {
                FileStream file = new FileStream(filepath, FileMode.Open);
                if (file != null)
                {
                    data = new byte[file.Length];
                    if (data != null)
                        file.Read(data, 0, data.Length);

                    file.Close();
                }
            }
            catch (Exception)
            { 
            }

            return(data);
        }

        /// <summary>
        /// Accepts a path only if, after resolving relative segments such as "..", it lies strictly
        /// inside the photo folder, compared case-insensitively. Example: with PhotoPath C:\Photos,
        /// a Picture of a.jpg gives C:\Photos\a.jpg and passes, ..\a.jpg resolves to C:\a.jpg and
        /// fails, and an empty Picture resolves to the folder itself and fails the length test.
        /// Paths that cannot be resolved throw and yield false.
        /// </summary>
        private bool IsInPhotoFolder(string fp)
        {
            try
            {
                string basePath = Path.GetFullPath(pathPhoto + "\\");
                string fullPath = Path.GetFullPath(fp);
                return (fullPath.Length > basePath.Length &&
                        fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return (false);
            }
        }

        /// <summary>
        /// XORs every byte in place with a fixed mask; applying it twice restores the original
        /// bytes, so Export and ReadImportFile both call it. A null array is left as is.
        /// </summary>
        private void Encrypt(ref byte[] data)
        {
            if (data != null)
            {
                for (long l = 0; l < data.Length; ++l)
                    data[l] ^= (0x7F);
            }
        }

        #endregion  Class Methods
    }
}
