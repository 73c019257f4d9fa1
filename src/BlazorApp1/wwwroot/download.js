// saves a stream from .NET as a file in the browser
async function DownloadJson(fileName, streamRef) {
	const buffer = await streamRef.arrayBuffer();
	const url = URL.createObjectURL(new Blob([buffer], { type: "application/json" }));
	const anchor = document.createElement("a");
	anchor.href = url;
	anchor.download = fileName;
	anchor.click();
	URL.revokeObjectURL(url);
}
