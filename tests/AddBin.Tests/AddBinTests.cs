/*
 * Tests a tool that writes one binary file into another at a given address, by three routes:
 * invoking the assembly's entry point with argument arrays, calling CFileOP.InsertFile directly,
 * and clicking the frmISF window's controls. Each test gets a fresh temp folder holding a 4-byte
 * source {1,2,3,4} and a 32-byte all-zero destination, which Dispose deletes. Parallel runs are
 * turned off because run swaps the process-wide Console streams, so concurrent tests would mix
 * their output.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using AddBin;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddBin.Tests
{
	public class AddBinTests : IDisposable
	{	private string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private string m_source, m_dest;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from these two files.
		/// </summary>
		public AddBinTests()
		{	Directory.CreateDirectory(m_dir);
			m_source = Path.Combine(m_dir, "s.bin");	File.WriteAllBytes(m_source, new byte[] { 1, 2, 3, 4 });
			m_dest = Path.Combine(m_dir, "d.bin");		File.WriteAllBytes(m_dest, new byte[32]);
		}
		public void Dispose()
		{	Directory.Delete(m_dir, true);		}

		// Runs the program's own Main as a user would, and gives what it printed to the two streams.
		private static string[] run(params string[] args)
		{	StringWriter outWriter = new StringWriter(), errWriter = new StringWriter();
			TextWriter oldOut = Console.Out, oldErr = Console.Error;
			Console.SetOut(outWriter);	Console.SetError(errWriter);
			try		{	typeof(CFileOP).Assembly.EntryPoint.Invoke(null, new object[] { args });	}
			finally	{	Console.SetOut(oldOut);	Console.SetError(oldErr);	}
			// Index 0 is standard output and index 1 is standard error.
			return new string[] { outWriter.ToString(), errWriter.ToString() };
		}

		/// <summary>
		/// Gives a zeroed buffer with the source bytes placed at address, e.g. expected(0x10, 32)
		/// has 1, 2, 3, 4 at offsets 16 to 19.
		/// </summary>
		private byte[] expected(int address, int length)
		{	byte[] bytes = new byte[length];
			new byte[] { 1, 2, 3, 4 }.CopyTo(bytes, address);
			return bytes;
		}

		[Fact]
		public void VersionSwitchPrintsVersion()
		{	Assert.Equal("Version: 1.5" + Environment.NewLine + "Release: 2006.08.22" + Environment.NewLine, run("/v")[0]);	}

		[Fact]
		public void OtherSingleArgumentPrintsUsage()
		{	Assert.StartsWith("AddBin: Insert binary file into another", run("/?")[0]);	}

		[Fact]
		public void CommandInsertsWithSwitchesInAnyPlaceAndCase()
		{	string[] output = run("/b", m_source, "0x10", "/Cz", m_dest);
			Assert.Equal("", output[0] + output[1]);
			Assert.Equal(expected(0x10, 32), File.ReadAllBytes(m_dest));
			Assert.Equal(new byte[32], File.ReadAllBytes(m_dest + ".bak"));
		}

		[Fact]
		public void CommandErrorsGoToErrorStream()
		{	Assert.Equal("Error: Operation Fail!", run(m_source, "0xZZ", m_dest)[1].Trim());
			Assert.Equal("Error: Source file not exist!", run(m_source + ".no", "0", m_dest)[1].Trim());
			Assert.Equal("Error: Dest file not exist!", run(m_source, "0", m_dest + ".no")[1].Trim());
			Directory.CreateDirectory(Path.Combine(m_dest + ".bak", "d.bin"));	// a folder blocks the backup: nothing is written
			// The backup failure prints only a bare message.
			Assert.Equal("Error!", run("/B", m_source, "0", m_dest)[1].Trim());
			Assert.Equal(new byte[32], File.ReadAllBytes(m_dest));
		}

		[Fact]
		public void FourthPlainArgumentPrintsUsageAndWritesNothing()
		{	Assert.StartsWith("AddBin: Insert binary file into another", run(m_source, "0", m_dest, "x")[0]);
			Assert.Equal(new byte[32], File.ReadAllBytes(m_dest));
		}

		[Fact]
		public void AddressIsHexOrDecimal()
		{	Assert.Equal(e_IF.OK, new CFileOP(m_source, m_dest, "8", false, false).InsertFile());
			Assert.Equal(expected(8, 32), File.ReadAllBytes(m_dest));
			// 0X1c is 28, so bytes 1 to 4 fill offsets 28 to 31 and the final byte, 0x1F, holds 4.
			Assert.Equal(e_IF.OK, new CFileOP(m_source, m_dest, "0X1c", false, false).InsertFile());
			Assert.Equal(4, File.ReadAllBytes(m_dest)[0x1F]);
			// The bad address fails in the constructor, before InsertFile runs.
			Assert.ThrowsAny<Exception>(() => new CFileOP(m_source, m_dest, "0xZZ", false, false));
		}

		[Fact]
		public void NonBlankDestIsRefusedAndUntouchedButBackedUp()
		{	byte[] dest = new byte[32];	dest[9] = 7;
			File.WriteAllBytes(m_dest, dest);
			File.WriteAllBytes(m_dest + ".bak", new byte[] { 9 });
			Assert.Equal(e_IF.ERR_DEST_NONBLANK, new CFileOP(m_source, m_dest, "8", true, true).InsertFile());
			Assert.Equal(dest, File.ReadAllBytes(m_dest));
			// The old backup is replaced by the destination even though the insert was refused.
			Assert.Equal(dest, File.ReadAllBytes(m_dest + ".bak"));
		}

		[Fact]
		public void SourcePastTheEndGrowsDest()
		{	File.WriteAllBytes(m_dest, new byte[] { 5, 0 });
			// Writing at offset 1 of a 2-byte file extends it to 5 bytes and keeps byte 0.
			Assert.Equal(e_IF.OK, new CFileOP(m_source, m_dest, "1", true, false).InsertFile());
			Assert.Equal(new byte[] { 5, 1, 2, 3, 4 }, File.ReadAllBytes(m_dest));
		}

		[Fact]
		public void WindowInsertsAndPrompts()
		{	using(frmISF form = new frmISF())
			{	form.Show();
				// Passing false searches only the form's direct children.
				Func<string, Control> find = name => form.Controls.Find(name, false)[0];
				Button btnGo = (Button)find("btnGo");
				btnGo.PerformClick();
				// All fields start empty, so the missing source is reported first.
				Assert.Equal("Select source.", find("txtStatus").Text);
				find("txtSource").Text = m_source;
				find("txtDest").Text = m_dest;
				find("txtAddress").Text = "0xZZ";
				btnGo.PerformClick();
				Assert.Equal("Error: Wrong dest address format!", find("txtStatus").Text);
				find("txtAddress").Text = "8";
				((CheckBox)find("chbCheckZero")).Checked = true;
				((CheckBox)find("chbBak")).Checked = true;
				btnGo.PerformClick();
				Assert.Equal("Done!", find("txtStatus").Text);
				Assert.Equal(expected(8, 32), File.ReadAllBytes(m_dest));
				Assert.Equal(new byte[32], File.ReadAllBytes(m_dest + ".bak"));
				// The same address now holds the bytes just written, so the blank check refuses
				// it.
				btnGo.PerformClick();
				Assert.Equal("Error: Dest data area not blank.", find("txtStatus").Text);
			}
		}
	}
}
