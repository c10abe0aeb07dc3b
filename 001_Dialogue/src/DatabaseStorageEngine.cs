/*
 * Runs storage operations against a remote HTTP endpoint by turning each operation into a Query
 * subclass that carries a command name and its form fields. ExecuteOperation picks the Query for
 * the operation type and starts ExecuteQuery. ExecuteQuery posts the fields with a product id and
 * an MD5 hash, and reports upload and download progress each frame through the shared status. When
 * the reply arrives, the Query's ParseResponse reads it and the parsed data and result are written
 * onto currentOperation. The engine status is then replaced by the operation's status, so the base
 * class's wait loop can see the outcome.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

/// <summary>
/// Database storage engine uses the server to authenticate, store and load all data
/// </summary>
public class DatabaseStorageEngine : StorageEngine {

    // Query class encapsulates a command and a returned data structure

    private abstract class Query
    {

        /// <summary>
        /// Form fields to post, keyed by field name. Every subclass constructor fills it with a
        /// "command" entry plus its own fields, and ExecuteQuery both sends and hashes every pair.
        /// </summary>
        protected Dictionary<string, string> _variables = new Dictionary<string, string>();

        public Dictionary<string, string> variables {
            get { return _variables; }
        }


        protected string _statusText = string.Empty;

        public string statusText {
            get { return _statusText; }
        }


        /// <summary>
        /// _success becomes false once any reply line reads exactly ERROR. _result also requires
        /// the reply shape each subclass checks. Both stay false until ParseResponse has run.
        /// </summary>
        protected bool _success = false;

        public bool success {
            get { return _success; }
        }

        protected bool _result = false;

        public bool result {
            get { return _result; }
        }


        /// <summary>
        /// Payload taken from the reply. Only the Get* queries fill it, and ExecuteQuery copies it
        /// to the operation's data whatever the result.
        /// </summary>
        protected string _data = String.Empty;

        public string data {
            get { return _data; }
        }


        /// <summary>
        /// Implementations split the already trimmed reply on '\n' and call SetParseResult, so
        /// success and result reflect both error lines and the expected shape.
        /// </summary>
        public abstract void ParseResponse(string response);


        protected Query() { }

        /// <summary>
        /// The subclass's shape check only counts when no line equals ERROR. For example, lines
        /// BOOL, 1, ERROR give success false and result false even if the shape had matched.
        /// </summary>
        protected void SetParseResult(string[] lines, bool result)
        {
            int errorIndex = -1;
            for (int i = 0; i < lines.Length; ++i)
            {
                if (lines[i] == "ERROR")
                {
                    errorIndex = i;
                    break;
                }
            }
            _success = errorIndex == -1;
            _result = _success && result;
        }
    }


    // ProfileIsUnique


    private class ProfileIsUnique : Query {

        public ProfileIsUnique(StorageOperation.ProfileIsUnique o) {
            _variables["command"] = "ProfileIsUnique";
            _variables["profile_name"] = o.profileName;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // A true answer needs exactly four lines: BOOL, 1, ARRAY 1, 1. Any other shape,
            // including a different last value or extra lines, gives false.
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // CreateProfile


    private class CreateProfile : Query {

        public CreateProfile(StorageOperation.CreateProfile o) {
            _variables["command"] = "CreateProfile";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
            _variables["profile_email"] = o.p.email;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // A true result needs exactly the four lines BOOL, 1, BOOL, 1, so a reply of any other
            // shape counts as a failed creation.
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "BOOL" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // ProfileLogin


    private class ProfileLogin : Query {

        public ProfileLogin(StorageOperation.ProfileLogin o) {
            _variables["command"] = "ProfileLogin";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // Uses the same four-line ARRAY 1 shape as ProfileIsUnique, so a reply with extra
            // lines counts as a failed login.
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // RetrievePassword


    private class RetrievePassword : Query {

        public RetrievePassword(StorageOperation.RetrievePassword o) {
            _variables["command"] = "RetrievePassword";
            _variables["login"] = o.login;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // Only two lines, BOOL then 1, are expected; this reply carries no payload.
            bool result = (lines.Length == 2
                && lines[0] == "BOOL" && lines[1] == "1");
            SetParseResult(lines, result);
        }
    }


    // UploadProfileData


    private class UploadProfileData : Query {

        public UploadProfileData(StorageOperation.SaveProfile o) {
            _variables["command"] = "UploadProfileData";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
            _variables["profile_email"] = o.p.email;
            // The profile text is compressed before posting. GetProfileData reverses this with
            // Zip.Decompress on the returned lines.
            _variables["profile_data"] = Zip.Compress(o.profileData);
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "BOOL" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // GetProfileData


    private class GetProfileData : Query {

        public GetProfileData(StorageOperation.LoadProfile o) {
            _variables["command"] = "GetProfileData";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // Needs at least the three header lines. Everything from line index 3 onward is the
            // compressed profile.
            bool result = (lines.Length >= 3
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1");
            SetParseResult(lines, result);
            if (_success && _result) {
                // Payload lines are joined with no separator before decompressing. For example,
                // reply BOOL, 1, ARRAY 1, abc, def decompresses the text abcdef.
                for (int i = 3; i < lines.Length; ++i) {
                    _data += lines[i];
                }
                _data = Zip.Decompress(_data);
            }
        }
    }


    // GetSavegameNames


    private class GetSavegameNames : Query {

        public GetSavegameNames(StorageOperation.GetSavegameNames o) {
            _variables["command"] = "GetSavegameNames";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            bool result = (lines.Length >= 3
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1");
            SetParseResult(lines, result);
            if (_success && _result) {
                // Unlike the compressed payloads, names are rejoined with '\n' between them. Lines
                // BOOL, 1, ARRAY 1, save1, save2 give data save1\nsave2, and a header-only reply
                // gives empty data.
                for (int i = 3; i < lines.Length; ++i) {
                    if (i > 3) {
                        _data += "\n";
                    }
                    _data += lines[i];
                }
            }
        }
    }


    // GetSavegameInfos


    private class GetSavegameInfos : Query {

        public GetSavegameInfos(StorageOperation.GetSavegameInfos o) {
            _variables["command"] = "GetSavegameInfos";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            bool result = (lines.Length >= 3
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1");
            SetParseResult(lines, result);
            if (_success && _result) {
                for (int i = 3; i < lines.Length; ++i) {
                    // Each line is decompressed on its own and the results are appended with
                    // nothing between them, the same way FileStorageEngine joins decompressed info
                    // files.
                    _data += Zip.Decompress(lines[i]);
                }
            }
        }
    }


    // UploadSavegame


    private class UploadSavegame : Query {

        public UploadSavegame(StorageOperation.SaveGame o) {
            _variables["command"] = "UploadSavegame";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
            // The id comes from info.name here but from savegameName in the load and delete
            // queries, so both must name the same savegame.
            _variables["savegame_id"] = o.info.name;
            _variables["savegame_info"] = Zip.Compress(o.infoData);
            _variables["savegame_data"] = Zip.Compress(o.gameData);
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "BOOL" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // GetSavegameData


    private class GetSavegameData : Query {

        public GetSavegameData(StorageOperation.LoadGame o) {
            _variables["command"] = "GetSavegameData";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
            _variables["savegame_id"] = o.savegameName;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            // Parsed like GetProfileData: lines after the header are concatenated without
            // separators and then decompressed into the savegame data.
            bool result = (lines.Length >= 3
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "ARRAY 1");
            SetParseResult(lines, result);
            if (_success && _result) {
                for (int i = 3; i < lines.Length; ++i) {
                    _data += lines[i];
                }
                _data = Zip.Decompress(_data);
            }
        }
    }


    // DeleteSavegame


    private class DeleteSavegame : Query {

        public DeleteSavegame(StorageOperation.DeleteGame o) {
            _variables["command"] = "DeleteSavegame";
            _variables["profile_name"] = o.p.name;
            _variables["profile_password"] = o.p.password;
            _variables["savegame_id"] = o.savegameName;
        }

        public override void ParseResponse(string response) {
            string[] lines = response.Split('\n');
            bool result = (lines.Length == 4
                && lines[0] == "BOOL" && lines[1] == "1"
                && lines[2] == "BOOL" && lines[3] == "1");
            SetParseResult(lines, result);
        }
    }


    // Member variables


    private const string portalStorageURL = "https://storage.example/portalstorage/ph-tbdstorage.php";
    /// <summary>
    /// Appended to the concatenated fields before hashing. It is not sent as a field itself; it
    /// only affects the hash value.
    /// </summary>
    private string secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Rolling debug text with the newest entry first, capped at 5000 characters by DebugLog.
    /// </summary>
    private string log = string.Empty;


    // Protected methods


    protected override IEnumerator ExecuteOperation(StorageOperation.Operation o) {
        // The first matching type test wins. Any operation type not listed here falls into the
        // error branch.
        Query query;
        if (o is StorageOperation.ProfileIsUnique) query = new ProfileIsUnique(o as StorageOperation.ProfileIsUnique);
        else if (o is StorageOperation.CreateProfile) query = new CreateProfile(o as StorageOperation.CreateProfile);
        else if (o is StorageOperation.ProfileLogin) query = new ProfileLogin(o as StorageOperation.ProfileLogin);
        else if (o is StorageOperation.RetrievePassword) query = new RetrievePassword(o as StorageOperation.RetrievePassword);
        else if (o is StorageOperation.SaveProfile) query = new UploadProfileData(o as StorageOperation.SaveProfile);
        else if (o is StorageOperation.LoadProfile) query = new GetProfileData(o as StorageOperation.LoadProfile);
        else if (o is StorageOperation.GetSavegameNames) query = new GetSavegameNames(o as StorageOperation.GetSavegameNames);
        else if (o is StorageOperation.GetSavegameInfos) query = new GetSavegameInfos(o as StorageOperation.GetSavegameInfos);
        else if (o is StorageOperation.SaveGame) query = new UploadSavegame(o as StorageOperation.SaveGame);
        else if (o is StorageOperation.LoadGame) query = new GetSavegameData(o as StorageOperation.LoadGame);
        else if (o is StorageOperation.DeleteGame) query = new DeleteSavegame(o as StorageOperation.DeleteGame);
        else {
            // Setting ERROR here ends the BUSY wait loop in StorageEngine.DoExecute, which then
            // treats the operation as failed.
            query = null;
            Debug.LogError("Unsupported operation: " + o.GetType().ToString());
            status.SetStatus(ProcessState.ERROR, "Unsupported operation: " + o.GetType().ToString());
        }
        // Started by method name so AbortOperation can stop it by the same name. Yielding on it
        // keeps ExecuteOperation running until the query coroutine finishes.
        if (query != null) yield return StartCoroutine("ExecuteQuery", query);
    }

    protected override void AbortOperation() {
        // The base call stops ExecuteOperation and sets the abort flag. The query runs as a
        // separate coroutine, so it has to be stopped by name as well.
        base.AbortOperation();
        StopCoroutine("ExecuteQuery");
    }


    // Private methods


    private IEnumerator ExecuteQuery(Query query) {
        status.SetStatus(ProcessState.BUSY, "Preparing connection");
        WWWForm form = new WWWForm();
        // productid is sent as a field but is not added to variableString, so the hash does not
        // cover it.
        form.AddField("productid", Utilities.ReadProductId());
        string variableString = string.Empty;
        foreach (KeyValuePair<string, string> kvp in query.variables) {
            form.AddField(kvp.Key, kvp.Value);
            // Keys and values are concatenated without delimiters, in dictionary enumeration
            // order. For example, command=ProfileIsUnique and profile_name=Ann give
            // commandProfileIsUniqueprofile_nameAnn, and secretKey is then appended.
            variableString += kvp.Key + kvp.Value;
        }
        string hash = GetMD5Sum(variableString + secretKey);
        form.AddField("hash", hash);
        WWW www = new WWW(portalStorageURL, form);
        // Called once before the loop so the status reflects the connection even if the request is
        // already done and the loop never runs.
        UpdateProgress(www);
        while (www != null && !www.isDone) {
            UpdateProgress(www);
            // Yields one frame per poll. Status stays BUSY throughout, so the base class keeps
            // waiting.
            yield return 0;
        }
        if (www != null) {
            // A transport error sets ERROR with the localized message plus the error text, which
            // ends the wait in DoExecute with a failure.
            if (www.error != null) {
                status.SetStatus(ProcessState.ERROR, Local.STR["ConnectionFailed"] + ": \n" + www.error);
                DebugLog(status.description);
            }
            else {
                DebugLog(status.description);
                if (www.text != null) {
                    // Trimming removes a trailing newline that would otherwise add an empty last
                    // line. For example, BOOL\n1\nBOOL\n1\n would split into five lines and fail
                    // the exact four-line checks.
                    string rawData = www.text.Trim();
                    DebugLog("Server response:\n" + rawData);
                    query.ParseResponse(rawData);
                    // Data and success are copied even when the result is false, so the
                    // operation's data is overwritten with whatever the query parsed.
                    currentOperation.data = query.data;
                    currentOperation.success = query.result;
                    // Adopting the operation's status hands the outcome to DoExecute, whose loop
                    // keeps waiting while this state is still BUSY.
                    status = currentOperation.status;
                }
                else {
                    DebugLog("No data received from server");
                    status.SetStatus(ProcessState.ERROR, Local.STR["NoDataReceived"]);
                }
            }
        }
        else {
            status.SetStatus(ProcessState.ERROR, Local.STR["ConnectionFailed"]);
            DebugLog("www object is null...");
        }
    }

    /// <summary>
    /// Shows upload progress until uploadProgress reaches 1, then download progress. A progress of
    /// exactly 0 shows the connecting text instead. For example, a download progress of 0.456 gives
    /// the Receiving text, the localized word for data, and 46%.
    /// </summary>
    private void UpdateProgress(WWW www) {
        if (www != null) {
            string message;
            float progress;
            if (www.uploadProgress < 1) {
                message = Local.STR["Sending"];
                progress = www.uploadProgress;
            }
            else {
                message = Local.STR["Receiving"];
                progress = www.progress;
            }
            string description;
            if (progress == 0) {
                description = Local.STR["ConnectingToServer"] + "...";
            }
            else {
                description = string.Format("{0} " + Local.STR["data"] + " {1}%", message, Mathf.RoundToInt(progress * 100));
            }
            // Only a changed description is set and logged, so polling every frame does not repeat
            // identical log lines.
            if (description != status.description) {
                status.SetStatus(ProcessState.BUSY, description);
                DebugLog(status.description);
            }
        }
        else {
            // A null request is reported through AutoReport along with the platform name; the
            // status is left unchanged here.
            AutoReport.SubmitBug("DatabaseStorageEngine: www is null", "Platform: " + Application.platform);
        }
    }

    private void DebugLog(string s) {
        Debug.Log(s);
        // Entries are prepended, so trimming to the first 5000 characters drops the oldest text.
        log = "[" + DateTime.Now.ToLongTimeString() + "] " + s + '\n' + log;
        log = log.Substring(0, Mathf.Min(5000, log.Length));    // keep the last 5k of log
    }

    protected void OnGUI() {
        // Forwards to StorageEngine.OnGUI so the busy and error windows are still drawn for this
        // engine.
        base.OnGUI();
    }

    /// <summary>
    /// Hashes the text's bytes in the platform default encoding and returns lowercase hex with two
    /// digits per byte, so the 16-byte digest becomes 32 characters; for example, byte 0x0A formats
    /// as 0a.
    /// </summary>
    private static string GetMD5Sum(string text) {
        string returnvalue = String.Empty;
        byte[] bText = System.Text.Encoding.Default.GetBytes(text);
        try {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            Byte[] hash = md5.ComputeHash(bText);
            
            foreach (byte b in hash)
                returnvalue += string.Format(CultureInfo.InvariantCulture, "{0:x2}", b);

        }
        catch (Exception e) {
            // On failure the error is logged and the string built so far is returned. That string
            // is empty if the hash itself could not be computed.
            Debug.LogError("Unable to calculate MD5 sum. Exception:\n" + e.ToString());
        }

        return returnvalue;
    }

}
