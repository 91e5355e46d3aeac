using System;
using sharpPDF;
using sharpPDF.Enumerators;
using sharpPDF.Exceptions;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using PygmyMonkey.FileBrowser;



public class PdfGenerator : MonoBehaviour {

    [NonSerialized]
    public String PdfOutputPath = "c:\\test.pdf";
    [NonSerialized]
    public String PdfOutputContent = "Zusammenfassung...";
    [NonSerialized]
    public pdfColor EfRed = new pdfColor("E9302B");

    public void MakePdf()
    {
       

        //
        // we are going to create just a basic pdf document. No logo or custom settings will be applied.
        //
        pdfDocument myDoc = new pdfDocument("TUTORIAL", "ME");

        //
        // a standard font has less file size.
        //
        predefinedFont font = predefinedFont.csHelvetica;
 

        pdfPage firstpage = myDoc.addPage();

        firstpage.addText(PdfOutputContent, 50, 650, myDoc.getFontReference(font), 20);
       

        //
        // a line below the text.
        //

        firstpage.drawLine(50, 600, 400, 600, predefinedLineStyle.csNormal, EfRed, 10);

       


        myDoc.createPDF(PdfOutputPath);





        myDoc = null;

        UnityEngine.Debug.Log("PDF saved at: " + PdfOutputPath);




    }


}
