/*
 * Pins the output and checks of PacsIdentifierGenerator. Each level's hash covers the UIDs from
 * the patient down to that level and prints as five dash-separated groups of eight hex digits, and
 * a level whose UID is absent cannot be hashed.
 */
using System;
using Xunit;

namespace Melteria.UserManagement.Tests;

public class PacsIdentifierGeneratorTests
{
    [Fact]
    public void Hashes_the_parent_chain_joined_with_bars_as_five_groups_of_eight()
    {
        var generator = new PacsIdentifierGenerator("p1", "s1", "se1", "i1");

        // SHA-1 of "p1", "p1|s1", "p1|s1|se1" and "p1|s1|se1|i1".
        Assert.Equal("b78f5766-11ec06f9-6af3ca65-4c22172a-5d746c40", generator.HashPatient());
        Assert.Equal("b7a5bf99-eabefc3e-4c2cb33b-4c07a840-e1a74e91", generator.HashStudy());
        Assert.Equal("2b20afc4-d1e8144d-e33aee1b-c37b7618-2d488c96", generator.HashSeries());
        Assert.Equal("be2454c2-eb34f19e-fea33407-1d3455c5-38b18323", generator.HashInstance());
        // Changing only the patient ID changes the study hash, because the study hash covers the
        // whole chain.
        Assert.NotEqual(generator.HashStudy(), new PacsIdentifierGenerator("p2", "s1").HashStudy());
    }

    [Fact]
    public void A_null_patient_id_hashes_as_empty()
    {
        // A null patient ID hashes like the empty string, giving the well-known SHA-1 of empty
        // input.
        Assert.Equal("da39a3ee-5e6b4b0d-3255bfef-95601890-afd80709", new PacsIdentifierGenerator(null).HashPatient());
    }

    [Fact]
    public void Missing_uids_are_refused()
    {
        // An explicit null study UID fails in the constructor, whereas an omitted or empty UID
        // fails only when a hash that needs it is requested.
        Assert.Throws<ArgumentNullException>(() => new PacsIdentifierGenerator("p1", null));
        Assert.Throws<InvalidOperationException>(() => new PacsIdentifierGenerator("p1").HashStudy());
        Assert.Throws<InvalidOperationException>(() => new PacsIdentifierGenerator("p1", "").HashStudy());
        Assert.Throws<InvalidOperationException>(() => new PacsIdentifierGenerator("p1", "s1").HashSeries());
        Assert.Throws<InvalidOperationException>(() => new PacsIdentifierGenerator("p1", "s1", "se1").HashInstance());
    }
}
