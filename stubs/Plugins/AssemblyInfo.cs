// Stand-ins for outside libraries: see the folders beside this file.
