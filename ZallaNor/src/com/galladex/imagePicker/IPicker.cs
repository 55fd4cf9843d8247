namespace com.galladex.imagePicker {
    /*
    *   Interface to wrap platform specific picker
    */
    interface IPicker{
        //  shows image picker dialog with available options
        void Show(string title, string outputFileName, int maxSize);
    }
}
