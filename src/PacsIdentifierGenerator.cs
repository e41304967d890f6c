/*
 * Builds deterministic hashed identifiers for the patient, study, series and instance levels. Each
 * level hashes, with SHA-1, the pipe-joined chain of its own ID and all its ancestors' IDs. Each
 * result is formatted as five dash-separated groups of eight hex characters and cached in a field
 * on first use. A level whose own UID or any ancestor UID is missing or empty throws
 * InvalidOperationException.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class PacsIdentifierGenerator
{
    private readonly string patientId;
    private readonly string studyUid;
    private readonly string seriesUid;
    private readonly string instanceUid;

    private string patientHash;
    private string studyHash;
    private string seriesHash;
    private string instanceHash;

    public PacsIdentifierGenerator(string patientId)
    {
        this.patientId = patientId ?? "";
    }

    public PacsIdentifierGenerator(string patientId, string studyUid, string seriesUid = "", string instanceUid = "")
        : this(patientId)
    {
        // A null studyUid throws here, but an empty one is accepted and only fails later in the
        // study, series and instance hashes.
        this.studyUid = studyUid ?? throw new ArgumentNullException(nameof(studyUid));
        this.seriesUid = seriesUid ?? "";
        this.instanceUid = instanceUid ?? "";
    }

    private static string ComputeSHA1(string input)
    {
        using (SHA1 sha1 = SHA1.Create())
        {
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hashBytes = sha1.ComputeHash(inputBytes);
            // SHA-1 yields 20 bytes, which give 40 lowercase hex characters once the dashes are
            // removed.
            string hash = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();

            // The 40 characters are split into five 8-character groups, giving a 44-character
            // result.
            return $"{hash.Substring(0, 8)}-{hash.Substring(8, 8)}-{hash.Substring(16, 8)}-{hash.Substring(24, 8)}-{hash.Substring(32, 8)}";
        }
    }

    /// <summary>
    /// A generator built with only a patient ID can hash only the patient; a null ID is hashed as
    /// the empty string.
    /// </summary>
    public string HashPatient() => patientHash ??= ComputeSHA1(patientId);

    public string HashStudy()
    {
        if (string.IsNullOrEmpty(studyUid))
            throw new InvalidOperationException("StudyInstanceUID is required for study hash");
        // The "|" separator keeps the parts apart; for example, patient "P1" with study "S1"
        // hashes the string "P1|S1".
        return studyHash ??= ComputeSHA1(patientId + "|" + studyUid);
    }

    public string HashSeries()
    {
        if (string.IsNullOrEmpty(studyUid) || string.IsNullOrEmpty(seriesUid))
            throw new InvalidOperationException("StudyInstanceUID and SeriesInstanceUID are required for series hash");
        return seriesHash ??= ComputeSHA1($"{patientId}|{studyUid}|{seriesUid}");
    }

    public string HashInstance()
    {
        if (string.IsNullOrEmpty(studyUid) || string.IsNullOrEmpty(seriesUid) || string.IsNullOrEmpty(instanceUid))
            throw new InvalidOperationException("StudyInstanceUID, SeriesInstanceUID and SOPInstanceUID are required for instance hash");
        return instanceHash ??= ComputeSHA1($"{patientId}|{studyUid}|{seriesUid}|{instanceUid}");
    }
}
