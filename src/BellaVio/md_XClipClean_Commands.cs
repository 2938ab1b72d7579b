/*
 * Exposes two AutoCAD LISP functions for block references that carry a given entry in their
 * extension dictionary. l+XClipClean checks the AutoCAD version, reads a block, a boundary
 * polyline and a copy flag from its arguments, and calls XClipClean. That method passes a license
 * or trial gate, confirms the block with IsXClipBlock, trims it against the polyline's vertices,
 * collects the result and erases the original, all in one transaction. l+IsXClipBlock answers T or
 * nil for one block. The static isCopyClip flag carries the third LISP argument into XClipClean,
 * so it must be set before that call.
 */
using System;
using System.Collections.Generic;
using AcBlkRef = Autodesk.AutoCAD.DatabaseServices.BlockReference;
using AcBlkTblRec = Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
using AcObjId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using AcPline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using AcRxRBuf = Autodesk.AutoCAD.DatabaseServices.ResultBuffer;
using AcRxTV = Autodesk.AutoCAD.DatabaseServices.TypedValue;
using CADUtils = PELREDEX_AutoCAD;
using FENROTORKey = AlviRio;
using Win_Forms = System.Windows.Forms;

namespace BellaVio
{

public class md_XClipClean_Commands
{

    /// <summary>
    /// LispDataType indicates the valid data types that can be passed back to an ADS caller.
    /// </summary>
    public enum LispDataType : int
    {
        /// <summary>
        /// These codes are the type codes of result buffers exchanged with LISP; this class reads
        /// ObjectId and returns T_atom or Nil.
        /// </summary>
        None = 5000,
        Double = 5001,
        Point2d = 5002,
        Int16 = 5003,
        Angle = 5004,
        Text = 5005,
        ObjectId = 5006,
        SelectionSet = 5007,
        Orientation = 5008,
        Point3d = 5009,
        Int32 = 5010,
        Void = 5014,
        ListBegin = 5016,
        ListEnd = 5017,
        DottedPair = 5018,
        Nil = 5019,
        T_atom = 5021
    }

    /// <summary>
    /// Written by lspXClipClean just before each XClipClean call and passed on to the trim step, so
    /// a direct call to XClipClean uses whatever value the last LISP call left.
    /// </summary>
    private static bool isCopyClip;
    /// <summary>
    /// The license calls count as successful only when they return this exact string.
    /// </summary>
    private static string ResposeCode = StringData.StringTable.GetString7();
    /// <summary>
    /// Counts XClipClean calls made while the license check passes but Licensed does not return the
    /// success code. It is static, so it lasts for the whole AutoCAD session.
    /// </summary>
    private static int trial_cnt = 0;

    #region "  MessageBox Show  "

	/// <summary>
    /// This function displays message and writes to editor
    /// </summary>
    public static void MessageBoxShow( string Msg)
    {
        // The text goes to the command line first; the message box then blocks until the user
        // closes it.
        CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString8() + Msg);
        Win_Forms.MessageBox.Show(Msg, My.MyProject.Application.Info.ProductName);
    }

	#endregion

	#region "  clipping function  "

	/// <summary>
    /// Trims the block reference to the boundary polyline and erases the block reference
    /// </summary>
    public static bool XClipClean(AcBlkRef BlockRef, AcPline BoundPline)
    {

        // Stays false and is returned when the license gate refuses.
        bool XClipClean_Result = default;

        FENROTORKey.License oLicense = StartUp_Class_1.license;
        var triple_trial = false;
        int check = default;
        // A null result is compared as an empty string on both sides. If the first check fails,
        // the user gets one chance to enter an activation key, and any answer other than the
        // success code ends the call with false.
        if ((oLicense.CheckLicenseOrTrial(triple_trial, ref check, false) ?? "") != (ResposeCode ?? ""))
        {
            var result = StartUp_Class_1.license.EnterActivationKey(StringData.StringTable.GetString9(), 0L);
            if ((result ?? "") != (ResposeCode ?? ""))
            {
                CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString10());
                return XClipClean_Result;
            }
        }
        else if ((StartUp_Class_1.license.Licensed(false, false, true) ?? "") == (ResposeCode ?? ""))
        {
            // A full license clears the trial counter.
            trial_cnt = 0;
        }
        else
        {
            // Trial use is counted per call: calls 1 to 5 go on, and the sixth returns false.
            // Because the counter is not reset on refusal, every later call is refused too until
            // Licensed returns the success code.
            trial_cnt = (trial_cnt + 1);
            if (trial_cnt > 5)
            {
                CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString11());
                return XClipClean_Result;
            }
        }

        // mDwg wraps this same transaction, so all reads and writes below share it. Leaving the
        // using block without Commit discards the changes, which is what happens on every path
        // that returns false.
        var trans = CADUtils.Commons1.NewTrans(CADUtils.Commons1.ThisDatabase());
        var mDwg = new CADUtils.AcadDrawing(CADUtils.Commons1.ThisDatabase(), trans);
        using (trans)
        {

            // Xref blocks and blocks without the marker entry fall through to false and leave the
            // drawing unchanged.
            if (IsXClipBlock(BlockRef, mDwg))
            {
                // Erase needs the block open for write. Here it is reopened without erased objects
                // but with objects on locked layers allowed.
                if (BlockRef.IsWriteEnabled == false)
                    BlockRef = (AcBlkRef)mDwg.Transaction.GetObject(BlockRef.Id, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite, false, true);
                try
                {
                    var extents = BlockRef.GeometricExtents;

                    var pts = new List<Autodesk.AutoCAD.Geometry.Point3d>();
                    // Every vertex is taken. For 4 vertices that is indexes 0 to 3.
                    for (int i = 0; i < BoundPline.NumberOfVertices; i++)
                        pts.Add(BoundPline.GetPoint3dAt(i));

                    // The polyline's vertices form the trim window, and only this one block is
                    // trimmed.
                    var trimObjs = CADUtils.Geometry.GeoTrimWindow.TrimWindow(pts, new AcObjId[] {BlockRef.Id}, mDwg);

                    // A null or empty result returns false before Commit, so nothing is changed.
                    if ((trimObjs != null) && trimObjs.Count > 0)
                    {
                        // The copy flag and the block's insertion point are passed on to the
                        // collect step.
                        CADUtils.Geometry.GeoTrimWindow.TrimWindow_CollectResult(trimObjs, default(Autodesk.AutoCAD.Geometry.Point3d), mDwg, default(Autodesk.AutoCAD.Geometry.Point3d), isCopyClip, false, BlockRef.Position);
						// The original is erased only after its trimmed pieces have been
						// collected, and Commit follows, so both changes land together.
						if (BlockRef.IsErased == false)
							BlockRef.Erase();
						trans.Commit();
						return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {

                    // The error is logged and the method falls through to false; the transaction
                    // is disposed without a commit.
                    CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString12() + ex.Message);
                }
            }
        }
        return false;
    }

	#endregion

	#region " Valide Cad Version "

	/// <summary>
    /// Check AutoCAD Version
    /// </summary>
    public static bool ValidCadVersion(double maxversion)
    {
        bool isValid = false;

        // The first four characters must parse as a number with a dot for decimals, whatever the
        // host's culture. For example "24.3…" becomes 24.3, which passes when the maximum is 25.
        var version = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(StringData.StringTable.GetString13());
        double result;
        if (version != null && double.TryParse(version.ToString().Substring(0, 4), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
        {
            // A version equal to the maximum still counts as valid.
            if (result <= maxversion)
                isValid = true;
        }

        return isValid;
    }

	#endregion

	// LISP functions


	#region " lspXClipClean "

	/// <summary>
    /// lspXClip 
	/// Input: name of block[0],bound object [1], isCopyClip [2]
	/// </summary>
    [Autodesk.AutoCAD.Runtime.LispFunction("l+XClipClean")]
    public static object lspXClipClean(AcRxRBuf args = null)
    {
        // An unsupported version stops the call before any argument is read and returns false, not
        // nil.
        if (!ValidCadVersion(25d))
        {
            Win_Forms.MessageBox.Show(StringData.StringTable.GetString14(), StringData.StringTable.GetString15(), Win_Forms.MessageBoxButtons.OK, Win_Forms.MessageBoxIcon.Information);
            return false;
        }

        int cnt = 0;
        // This outer transaction is committed only after a successful XClipClean.
        var mDwg = new CADUtils.AcadDrawing(CADUtils.Commons1.ThisDatabase(), CADUtils.Commons1.NewTrans(null));
        AcBlkRef BlkRef = null;
        AcObjId idBlk;
        AcPline plinebound = null;
        try
        {
            using (var trans = mDwg.Transaction)
            {
                // Arguments are read by position. If args is null, AsArray throws inside the try,
                // the catch logs it, and nil is returned.
                foreach (var arg in args.AsArray())
                {
                    // Positions 0 and 1 are both ObjectIds. The first fills BlkRef and the second,
                    // found while BlkRef is already set, becomes the boundary.
                    if (cnt <= 1)
                    {
                        // A null value becomes ObjectId.Null rather than failing the unboxing.
                        idBlk = (AcObjId)(arg.Value ?? AcObjId.Null);
                        if (BlkRef is null)
                        {
                            BlkRef = (AcBlkRef)mDwg.Transaction.GetObject(idBlk, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                        }
                        else
                        {
                            plinebound = (AcPline)mDwg.Transaction.GetObject(idBlk, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                        }
                    }
                    else
                    {
                        // Only a T atom in third place turns copying on; nil or any other value
                        // turns it off.
                        isCopyClip = arg.TypeCode == (short)LispDataType.T_atom;
                        if (!XClipClean(BlkRef, plinebound))
                        {
                            // A failed clean leaves the loop, and the call returns nil. With only
                            // two arguments the loop also ends without cleaning, and nil is
                            // returned.
                            break;
                        }
                        mDwg.Transaction.Commit();
                        // A TypedValue holding only the T_atom code reaches LISP as T.
                        return new AcRxTV((int)LispDataType.T_atom);
                    }
                    cnt++;
                }
            }
        }
        catch (Exception ex)
        {
            CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString12() + ex.Message);
        }

        return new AcRxTV((int)LispDataType.Nil);
    }

	#endregion

	#region " lspIsXClipBlock "

	/// <summary>
    /// lspIsXClipBlock
    /// Input: block reference
    /// </summary>
    [Autodesk.AutoCAD.Runtime.LispFunction("l+IsXClipBlock")]
    public static object lspIsXClipBlock(AcRxRBuf args = null)
    {
        // Only the first ObjectId argument is checked, and the break stops the loop after it
        // whatever the result. Other argument types, or no arguments at all, give nil.
        foreach (var arg in args?.AsArray() ?? new AcRxTV[0])
        {
            if (arg.TypeCode == (short)LispDataType.ObjectId)
            {
                // Each check opens its own transaction, and it is disposed without a commit
                // because nothing is written.
                var mDwg = new CADUtils.AcadDrawing(CADUtils.Commons1.ThisDatabase(), CADUtils.Commons1.NewTrans(null));
                try
                {
                    using (var trans = mDwg.Transaction)
                    {
                        var idBlk = (AcObjId)(arg.Value ?? AcObjId.Null);
                        // An ObjectId that is not a block reference fails this cast; the catch
                        // logs it and the result is nil.
                        var BlkRef = (AcBlkRef)mDwg.Transaction.GetObject(idBlk, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                        if (IsXClipBlock(BlkRef, mDwg))
                        {
                            return new AcRxTV((int)LispDataType.T_atom);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CADUtils.Commons1.ThisEditor().WriteMessage(StringData.StringTable.GetString12() + ex.Message);
                }
                break;
            }
        }

        return new AcRxTV((int)LispDataType.Nil);
    }

	#endregion



	/// <summary>
    /// Check Attached Xdata
    /// </summary>
    public static bool IsXClipBlock(AcBlkRef BlockRef, CADUtils.AcadDrawing mDwg)
    {
        var ed = CADUtils.Commons1.ThisEditor();
        // The block's definition is read to find out whether it comes from an external reference.
        var dtRec = (AcBlkTblRec)mDwg.Transaction.GetObject(BlockRef.BlockTableRecord,Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
        if (dtRec.IsFromExternalReference)
        {
            ed.WriteMessage(StringData.StringTable.GetString16());
            return false;
        }

        try
        {
            // A block with no extension dictionary is not a match.
            if (BlockRef.ExtensionDictionary != AcObjId.Null)
            {
                var blkDict = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)mDwg.Transaction.GetObject(BlockRef.ExtensionDictionary, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                // Any exception from these lookups, such as a missing entry or a failed cast, is
                // swallowed and ends in false.
                var dictObj = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)mDwg.Transaction.GetObject(blkDict.GetAt(StringData.StringTable.GetString17()), Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                using (var enumerator = dictObj.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        // The key comparison is case-sensitive.
                        if (enumerator.Current.Key == StringData.StringTable.GetString18())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
}
}
