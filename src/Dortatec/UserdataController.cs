using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// Controller for the personalized  data for this user

namespace Dortatec {
  /// <summary>
  /// Loads, migrates and saves the user's data as encrypted JSON in persistent storage. It saves on
  /// suspend, on quit and on every multiscene transition.
  /// </summary>
  public class UserdataController : MessageBehaviour {
    public class Settings {
      public IEncryptor encryptor;
    }

    private const string filename = "userdata";

    public string UserdataPath {
      get { return Path.Combine(Application.persistentDataPath, filename); }
    }

    [Inject]
    public Settings Defaults { get; set; }

    private IEncryptor encryptor;

    private Userdata userdata;

    private bool loadFailed;

    public Userdata TheUserdata
    {
        get
        {
            return userdata;
        }
    }

    public override void Setup() {
      base.Setup();
      if (Defaults != null) {
        encryptor = Defaults.encryptor;
      }
      // NullEncryptor is used when no encryptor is injected.
      if (encryptor == null) {
        encryptor = new NullEncryptor();
      }
      Load();
    }

    [Message(MessagePriority.Default)]
    public void OnApplicationChanged(ApplicationChangedMessage message) {
      switch (message.state) {
        case ApplicationController.State.Suspend:
        case ApplicationController.State.Quit:
          Save();
          break;
        default:
          break;
      }
    }

    [Message(MessagePriority.Default)]
    public void OnMultiSceneTransition(Dalrovik.Guts.Messages.MultiSceneTransitionMessage message) {
      Save();
    }

    /// <summary>
    /// Any failure leaves userdata null, and defaults are then created. The result is saved
    /// straight away, which writes the file unless loadFailed was set.
    /// </summary>
    private void Load() {
      try {
        var storedData = File.ReadAllBytes(UserdataPath);

        // Decrypt the data
        byte[] decryptedData = null;
        if (!encryptor.Decrypt(storedData, out decryptedData)) {
          throw new Exception("Unable to decrypt userdata!");
        }

        // Get the JSON string
        string jStoredUserdata = Encoding.UTF8.GetString(decryptedData);

        // Convert the JSON string into an object
        StoredUserdata storedUserdata = JsonConvert.DeserializeObject<StoredUserdata>(jStoredUserdata);
        // The stored wrapper carries the client version so the raw JSON can be migrated before it
        // is deserialized into Userdata.
        if (storedUserdata != null && storedUserdata.Userdata != null)
        {
            // Get the RAW userdata JSON string
            var jUserdata = JObject.Parse(storedUserdata.Userdata.ToString());

            // Migrate the userdata
            UserdataMigrator migrator = new UserdataMigrator();
            migrator.Migrate(jUserdata, storedUserdata.ClientVersion);

            // Convert that string into a useable object
            userdata = JsonConvert.DeserializeObject<Userdata>(jUserdata.ToString());
        }
      }
      catch (Exception e) {
         Debug.Log(e.Message);
         // A file that is there but could not be read is kept: nothing is saved over it this
         // session. Data this client can never read is replaced.
         loadFailed = e is IOException && File.Exists(UserdataPath);
      }
      if (userdata == null) {
        userdata = new Userdata();
      }
      Save();
    }

    public void Save() {
      // No write happens while a file that exists but failed to read is being kept; Clear resets
      // this flag.
      if (loadFailed) {
        return;
      }
      try {

        StoredUserdata storedUserdata = new StoredUserdata();
        // The version recorded here is what Load passes to the migrator.
        storedUserdata.ClientVersion = new Version(Version.ClientVersion);

        //Convert RAW userdata into a JSON string
        storedUserdata.Userdata = new JRaw(JsonConvert.SerializeObject(userdata));

        // Get the JSON string
        string jStoredUserdata = JsonConvert.SerializeObject(storedUserdata);

        // Get a byte array from the string
        var unencryptedData = Encoding.UTF8.GetBytes(jStoredUserdata);

        // Encrypt the string
        byte[] encryptedData = encryptor.Encrypt(unencryptedData);

        // Write to file
        File.WriteAllBytes(UserdataPath, encryptedData);
      }
      catch (Exception e) {
        Debug.Log(e.Message);
      }
    }

    public void Clear()
    {
        //this will clear data from file and will thus be loaded with default data once reached
        File.Delete(UserdataPath);
        loadFailed = false;
        userdata = new Userdata();
    }
  }

  /// <summary>
  /// File layout is the 20-byte SHA-1 of (xored payload + salt), followed by the xored payload.
  /// Example: a 100-byte JSON payload produces a 120-byte file.
  /// </summary>
  public class HashedXorEncryptor : IEncryptor {

    private byte[] salt;
    private byte[] key;

    public HashedXorEncryptor(byte[] salt, byte[] key) {
      this.salt = salt;
      this.key = key;
    }

    public byte[] Encrypt(byte[] data) {
      // Encrypt the data
      byte[] xored = Xor(data, key);

      // Concatenate with salt
      byte[] munged = Munge(xored, salt);

      // Hash
      byte[] hashed = Sha1(munged);

      // Push on the xored data
      return Munge(hashed, xored);
    }

    public bool Decrypt(byte[] data, out byte[] decrypted) {
      // Requires the 20-byte hash plus at least one payload byte.
      if (data.Length < 20 + 1) {
        decrypted = null;
        return false;
      }

      // Get the data from the hash
      byte[] privateData = new byte[data.Length - 20];
      Array.Copy(data, 20, privateData, 0, data.Length - 20);

      // Concatenate with salt
      byte[] munged = Munge(privateData, salt);

      // Hash
      byte[] hashed = Sha1(munged);

      // Confirm hashed
      for (int i = 0, end = 20; i < end; ++i) {
        if (data[i] != hashed[i]) {
          decrypted = null;
          return false;
        }
      }

      // Decrypt
      decrypted = Xor(privateData, key);

      return true;
    }

    /// <summary>
    /// The key repeats cyclically, and applying it twice restores the input, so one method serves
    /// both directions.
    /// </summary>
    private byte[] Xor(byte[] data, byte[] key) {
      byte[] result = new byte[data.Length];
      for (int i = 0, end = data.Length; i < end; ++i) {
        result[i] = (byte)(data[i] ^ key[i % key.Length]);
      }
      return result;
    }

    private byte[] Sha1(byte[] data) {
      using (var sha = new SHA1Managed()) {
        return sha.ComputeHash(data);
      }
    }

    /// <summary>
    /// Returns a followed by b in a new array.
    /// </summary>
    private byte[] Munge(byte[] a, byte[] b) {
      byte[] result = new byte[a.Length + b.Length];
      Array.Copy(a, 0, result, 0, a.Length);
      Array.Copy(b, 0, result, a.Length, b.Length);
      return result;
    }
  }
}
