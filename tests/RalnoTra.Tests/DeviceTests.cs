/*
 * Drives the device jobs end to end: each test starts a RunningApp, feeds fake device input with
 * host commands, calls LocalDeviceService methods over the bridge and checks the JSON answer,
 * files on disk or the printed output. Photo, QR, pick and save-as commands are sent before the
 * call that uses them. NFC tags are sent after ScanNFC starts listening. NFC results come back as
 * page scripts in the output rather than as answers, so those tests wait on Output.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BelnoTra.Hybrid.Enums;
using Plugin.NFC;
using Xunit;

namespace RalnoTra.Tests
{
	/// <summary>The device jobs, through the launched app, the bridge and the host's device commands.</summary>
	public class DeviceTests
	{
		[Fact]
		public void NfcTagReadAfterScanNfcRunsThePageOnceThenListeningStops()
		{
			using var app = new RunningApp();
			// NFC must report enabled before scanning, and IsEnabled is compared as a JSON true,
			// not as text.
			Assert.Equal(true, app.Call("CheckNFC")["Data"]["IsEnabled"]);

			Assert.True((bool)app.Call("ScanNFC")["Data"]);
			// A tag with identifier 04A13F and no record reaches the page byte-reversed, 04 A1 3F
			// becoming 3FA104.
			app.Host.Command("nfc 04A13F");
			app.WaitFor("window.nfcScanComponentReference.onNdefMessageReceived('3FA104');");
			// This second tag comes after the first read ended listening, so it must produce no
			// page call. The ScanNFC and StopNFC that follow leave listening off again before the
			// last tag.
			app.Host.Command("nfc 04A13F");
			app.Call("ScanNFC");
			app.Call("StopNFC");
			app.Host.Command("nfc 05");

			// One page call across the whole run means only the first tag was read.
			Assert.Single(Regex.Matches(app.Output, "onNdefMessageReceived\\('"));
		}

		[Fact]
		public void NfcCodeIsTheRecordUriElseTheReversedIdentifierElseTheSerialNumberElseInvalid()
		{
			using var app = new RunningApp();

			app.Call("ScanNFC");
			// A record URI wins over the identifier, so the code is the tel: text and not the
			// reversed bytes.
			app.Host.Command("nfc 04A13F tel:+4712345678");
			app.WaitFor("onNdefMessageReceived('tel:+4712345678')");
			// Listening is restarted before each tag because each read stops it.
			app.Call("ScanNFC");
			// With an empty identifier and no records, the serial number becomes the code.
			CrossNFC.Current.Deliver(new TagInfo { Identifier = new byte[0], SerialNumber = "SN-1", Records = new NFCNdefRecord[0] });
			app.WaitFor("onNdefMessageReceived('SN-1')");
			app.Call("ScanNFC");
			// The tag sent as '-' must still reach the page, as '#invalidTag', with no Android
			// runtime error printed.
			app.Host.Command("nfc -");
			app.WaitFor("onNdefMessageReceived('#invalidTag')");
			Assert.DoesNotContain("E/AndroidRuntime", app.Output);
		}

		[Fact]
		public void TakePictureSavesThePhotoInTheTempFolderAndAsBytesGivesItsBase64()
		{
			using var app = new RunningApp();
			var photo = Path.Combine(app.DataFolder, "shot.jpg");
			// A few known bytes let the saved copy and the Base64 be compared exactly.
			File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
			Assert.True((bool)app.Call("IsCameraAvailable")["Data"]);

			app.Host.Command("photo " + photo);
			// Each camera call uses up one photo command, so the photo is sent again before the
			// bytes call.
			var saved = (string)app.Call("TakePicture")["Data"];
			app.Host.Command("photo " + photo);
			var bytes = app.Call("TakePictureAsBytes")["Data"];

			Assert.Equal(Constants.TEMP_LOCAL_DATA_PATH, Path.GetDirectoryName(saved));
			Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(saved));
			Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(photo)), (string)bytes["base64"]);
		}

		[Fact]
		public void ScanQrcodeGivesTheScannedText()
		{
			using var app = new RunningApp();

			app.Host.Command("qr HELLO");

			Assert.Equal("HELLO", (string)app.Call("ScanQrcode")["Data"]);
		}

		[Fact]
		public void CancelledCameraScanPickAndSaveAnswerEmpty()
		{
			using var app = new RunningApp();

			// With no host input given, each job acts as if the dialog was cancelled: text results
			// are empty strings and the save answers false.
			Assert.Equal("", (string)app.Call("TakePicture")["Data"]);
			Assert.Equal("", (string)app.Call("TakePictureAsBytes")["Data"]["base64"]);
			Assert.Equal("", (string)app.Call("ScanQrcode")["Data"]);
			Assert.Equal("", (string)app.Call("BrowseFileAsBytes")["Data"]["fileName"]);
			Assert.False((bool)app.Call("BrowseAndSaveFile", $"[\"{app.DataFolder}/report.pdf\"]")["Data"]);
		}

		[Fact]
		public void BrowseFileCopiesThePickedFileToTheTempFolderAndAsBytesGivesItsBase64()
		{
			using var app = new RunningApp();
			var pdf = Path.Combine(app.DataFolder, "a.pdf");
			File.WriteAllText(pdf, "%PDF");

			app.Host.Command("pick " + pdf);
			var picked = app.Call("BrowseFile")["Data"];
			app.Host.Command("pick " + pdf);
			// MaxFileSize 100 is above the four bytes of '%PDF', so validation passes.
			var bytes = app.Call("BrowseFileAsBytes", "[{\"MaxFileSize\":100,\"OnlyImage\":false}]")["Data"];

			Assert.Equal("a.pdf", (string)picked["fileName"]);
			Assert.Equal(Constants.TEMP_LOCAL_DATA_PATH, Path.GetDirectoryName((string)picked["filePath"]));
			Assert.Equal("%PDF", File.ReadAllText((string)picked["filePath"]));
			Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(pdf)), (string)bytes["base64"]);
		}

		/// <summary>
		/// Each row breaks one rule. A PDF is refused when only images are allowed, a text file
		/// when only images or PDFs are, and the 7-byte 'content' PNG because it exceeds
		/// MaxFileSize 2.
		/// </summary>
		[Theory]
		[InlineData("a.pdf", 100000, true, "OnlyImageAcceptable")]
		[InlineData("a.txt", 100000, false, "OnlyImageOrPdfAcceptable")]
		[InlineData("a.png", 2, true, "InvalidFileSize")]
		public void BrowseFileRefusesWhatTheValidationRulesOut(string name, int maxFileSize, bool onlyImage, string error)
		{
			using var app = new RunningApp();
			File.WriteAllText(Path.Combine(app.DataFolder, name), "content");

			app.Host.Command("pick " + Path.Combine(app.DataFolder, name));
			// Doubled braces are literal in the interpolation and the bool is lowercased, which
			// gives for example [{"MaxFileSize":2,"OnlyImage":true}].
			var result = app.Call("BrowseFile", $"[{{\"MaxFileSize\":{maxFileSize},\"OnlyImage\":{onlyImage.ToString().ToLower()}}}]");

			// A refused file comes back as IsSuccess false with the rule's name in ErrorMessage,
			// inside an HTTP OK answer.
			Assert.False((bool)result["IsSuccess"]);
			Assert.Equal(error, (string)result["ErrorMessage"]);
		}

		[Fact]
		public void BrowseAndSaveFileCopiesTheFileWhereThePersonChose()
		{
			using var app = new RunningApp();
			var source = Path.Combine(app.DataFolder, "report.pdf");
			var target = Path.Combine(app.DataFolder, "chosen", "copy.pdf");
			File.WriteAllText(source, "report");

			app.Host.Command("saveas " + target);

			Assert.True((bool)app.Call("BrowseAndSaveFile", $"[\"{source}\"]")["Data"]);
			Assert.Equal("report", File.ReadAllText(target));
			// The save-as dialog opens as a CREATE_DOCUMENT intent for any type, offering the
			// source's file name.
			Assert.Contains("[open] android.intent.action.CREATE_DOCUMENT */* report.pdf", app.Output);
		}
	}
}
